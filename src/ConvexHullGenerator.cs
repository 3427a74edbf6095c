/*
 * Computes the 2D convex hull of a point set with a monotone-chain scan and appends the hull
 * points to the caller's list. The mesh overload takes each vertex's x and y and runs the same
 * scan, using static buffers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ConvexHullGenerator {

    static Comparison<Vector2> byXThenY = delegate (Vector2 a, Vector2 b) {
        return((a.x == b.x) ? a.y.CompareTo(b.y) : a.x.CompareTo(b.x));
    };

    static Vector2[] pointBuffer = new Vector2[1024];
    static List<Vector2> meshVertexList = new List<Vector2>(1024);

    public static void Compute(List<Vector2> points, List<Vector2> outputList) {
        int l = pointBuffer.Length/2;
        int u = l, sz = 0, lsz = 0;
        Vector2[] h = pointBuffer;

        // Sorts the caller's list in place.
        points.Sort(byXThenY);

        for (int i = points.Count - 1; i >= 0; --i) {
            Vector2 p = points[i];
            while (sz >= 2 && V2Cross(h[u-1] - h[u-2], p - h[u-1]) >= 0) {
                --u;--sz;
            }
            h[u++] = p;
            ++sz;

            while(lsz >= 2 && V2Cross(h[l]-h[l+1], p - h[l]) <= 0) {
                ++l;--lsz;
            }
            // The first point starts both chains at the buffer's midpoint, so later lower-chain
            // points are written just below it.
            if(lsz!=0) h[--l] = p;
            ++lsz;
        }
        // Drops the last upper-chain point, which is the smallest point already stored at h[l].
        --u;
        for(int i=l;i<u;++i) outputList.Add(h[i]);
    }

    public static void Compute(Mesh mesh, List<Vector2> outputList) {
        Vector3[] v = mesh.vertices;
        for (int i = 0; i < v.Length; ++i) {
            meshVertexList.Add(v[i]);
        }
        Compute(meshVertexList, outputList);
        meshVertexList.Clear();
    }

    public static float V2Cross(Vector2 v0, Vector2 v1) {
        return v0.x * v1.y - v0.y * v1.x;
    }

}
