using System.Collections.Generic;
using UnityEngine;
using System;


public class Cutter : MonoBehaviour 
{
    public ObjectPool meshPool;
    public ObjectPool physicsMeshPool;

    Vector3 localPointOne;
    Vector3 localPointTwo;

    public static Action<SplitMesh> OnCreateMesh;
    public bool debugDrawMesh;
    public bool generateNewMeshes;

    public struct Vertex
    {
        public Vector3 position;
        public Vector2 uv;
        public Color32 color;

        public Vertex(Vector3 pos, Vector2 uv, Color32 c)
        {
            position = pos;
            this.uv = uv;
            color = c;
        }
    }

    public class Output
    {
        public List<SplittableMesh> left = new List<SplittableMesh>();
        public List<SplittableMesh> right = new List<SplittableMesh>();
        public List<SplittableMesh> splitParentObjects = new List<SplittableMesh>();
        public List<SplitMesh> newObjects = new List<SplitMesh>();
        public List<IntersectionStitcher> stitchers = new List<IntersectionStitcher>();

        public void Clear()
        {
            left.Clear();
            right.Clear();
            splitParentObjects.Clear();
            newObjects.Clear();
            stitchers.Clear();
        }
    }

    public class OutputPoly
    {
        public bool side;
        public List<Vector2> points = new List<Vector2>();
    }

    public class PolygonOutput
    {
        public List<Vector2> left = new List<Vector2>();
        public List<Vector2> right = new List<Vector2>();

        public void Clear()
        {
            left.Clear();
            right.Clear();
        }
    }

    public class ConcavePolygonOutput
    {
        public List<OutputPoly> left = new List<OutputPoly>();
        public List<OutputPoly> right = new List<OutputPoly>();
        public List<Vector2> intersectionPoints = new List<Vector2>();

        public void Clear()
        {
            left.Clear();
            right.Clear();
            intersectionPoints.Clear();
        }
    }

    static PolygonOutput _polygonCutOutput = new PolygonOutput();
    static ConcavePolygonOutput _concavePolygonCutOutput = new ConcavePolygonOutput();

    List<int> newVertices = new List<int>(4);
    List<Vertex> triangleVertices = new List<Vertex>(8);
    List<Vertex> sideOne = new List<Vertex>(8);
    List<Vertex> sideTwo = new List<Vertex>(8);

    // Debug shit 
    public static int numIntersectedTriangles = 0;
    public static int numNonIntersectedTriangles = 0;
    public static int numErrorTriangles = 0;
    public static int numMeshesCut = 0;
    public static int numObjectsCreated = 0;
    public static int numDegenerates = 0;
    public static float timeSpentBuildingMeshes = 0f;
    public void Cut(List<SplittableMesh> meshList, Vector2 pointOne, Vector2 pointTwo, bool discardLeft = false, bool discardRight = false, Output output = null)
    {
        if (output == null)
        {
            output = new Output();
        }

        for (int i = 0; i < meshList.Count; i++)
        {
            IntersectMesh(meshList[i], pointOne, pointTwo, discardLeft, discardRight, output);
        }
    }

    public void IntersectMesh(SplittableMesh mesh, Vector2 pointOne, Vector2 pointTwo, bool discardLeft, bool discardRight, Output output)
    {    
        // For cleaner code
        Mesh originalMesh = mesh.meshFilter.sharedMesh;

        // Need to use local coordinates because we're going to be translating / rotating / etc the vertices
        // So all of the cut points need to be in local-space too
        localPointOne = mesh.xform.InverseTransformPoint(pointOne);
        localPointTwo = mesh.xform.InverseTransformPoint(pointTwo);

        // Inside / Outside calculation is consistently simple across iterations so store it here
        // Note it's using the localized points too.
        float lineIncX = localPointTwo.x - localPointOne.x;
        float lineIncY = localPointTwo.y - localPointOne.y;

        float sx = localPointOne.x;
        float sy = localPointOne.y;

        // Cache object vertices so we're not constantly dereferencing them
        // Since Unity arrays only have one deref per property while it's doing more 
        // with List objects.
        Vector3[] vertices = originalMesh.vertices;
        Vector2[] uvs = originalMesh.uv;
        Color32[] colors = originalMesh.colors32;

        // Needed for triangle detection
        int idx0, idx1, idx2;
        Vector3 v0 = Vector3.zero;
        Vector3 v1 = Vector3.zero;
        Vector3 v2 = Vector3.zero;
        Vector3 intersectPoint = new Vector3();

        // Will determine whether triangles are inside or outside the line
        int inside;

        // Counters for mesh building
        int numIntersectedTris = 0;
        int numLeftTris = 0;
        int numRightTris = 0;

        // We need to deal with sub-meshes here too. External meshes can 
        // contain multiple materials and have multiple submeshes, the index determines which subset
        // of the vertex data gets drawn with which material
        for (int subMeshIndex = 0; subMeshIndex < originalMesh.subMeshCount; subMeshIndex++)
        {
            // Create the 2 meshes we'll output on each iteration
            // Skip the creation if we don't need them, deal with the null condition later.
            MeshBuilder leftMeshBuilder  = discardLeft ? null : GetMeshBuilder();
            MeshBuilder rightMeshBuilder = discardRight ? null : GetMeshBuilder();

            // Store a local copy of triangle indices
            int[] triangles = originalMesh.GetTriangles(subMeshIndex);
            int numTriangles = triangles.Length;

            // Step through the vertices in steps of 3
            // Need this here because vertices are stored as separate items instead of indexed via triangles
            // Wasteful as hell, but that's the design I guess.
            for (int t = 0; t < numTriangles; t += 3)
            {
                // Get the indices for this triangle's verts
                idx0 = triangles[t];
                idx1 = triangles[t + 1];
                idx2 = triangles[t + 2];

                // A triangle that repeats any index has no area. Skipped triangles add to neither side.
                if (idx0 == idx1 || idx1 == idx2 || idx0 == idx2)
                {
                    numDegenerates++;
                    continue;
                }
            
                // Use the indices to get the actual positions
                v0 = vertices[idx0];
                v1 = vertices[idx1];
                v2 = vertices[idx2];

                inside = 0;
                // Each vertex scores +1 on the positive side of the cut line (2D cross product of
                // the line direction with the vertex offset) and -1 otherwise, so the sum is 3 or
                // -3 only when all three vertices share a side. A vertex exactly on the line
                // counts as -1.
                inside += (lineIncX * (v0.y - sy) - lineIncY * (v0.x - sx)) > 0 ? 1 : -1;
                inside += (lineIncX * (v1.y - sy) - lineIncY * (v1.x - sx)) > 0 ? 1 : -1;
                inside += (lineIncX * (v2.y - sy) - lineIncY * (v2.x - sx)) > 0 ? 1 : -1;

                // All 3 vertices outside of the line plane
                // They remain unmodified.
                if (inside == 3)
                {
                    if (!discardRight)
                    {
                        rightMeshBuilder.AddTriangle();
                        rightMeshBuilder.AddVertex(v0, uvs[idx0], colors[idx0]);
                        rightMeshBuilder.AddVertex(v1, uvs[idx1], colors[idx1]);
                        rightMeshBuilder.AddVertex(v2, uvs[idx2], colors[idx2]);

                        numNonIntersectedTriangles++;
                        numRightTris++;
                    }
                }

                // All 3 vertices on the inside of the plane
                // Also unmodified.
                else if (inside == -3)
                {
                    if (!discardLeft)
                    {   
                        leftMeshBuilder.AddTriangle();
                        leftMeshBuilder.AddVertex(v0, uvs[idx0], colors[idx0]);
                        leftMeshBuilder.AddVertex(v1, uvs[idx1], colors[idx1]);
                        leftMeshBuilder.AddVertex(v2, uvs[idx2], colors[idx2]);

                        numNonIntersectedTriangles++;
                        numLeftTris++;
                    }
                }

                else
                {
                    newVertices.Clear();
                    triangleVertices.Clear();

                    triangleVertices.Add(new Vertex(v0, uvs[idx0], colors[idx0]));
                    triangleVertices.Add(new Vertex(v1, uvs[idx1], colors[idx1]));
                    triangleVertices.Add(new Vertex(v2, uvs[idx2], colors[idx2]));

                    // Find where the triangle intersects the cut.
                    for (int i = 0; i < triangleVertices.Count; i++)
                    {
                        Vertex vertOne = triangleVertices[i];
                        // The modulo wraps the last edge back to vertex 0. Because a point is
                        // inserted as the loop runs, Count grows and the wrap target stays vertex
                        // 0.
                        Vertex vertTwo = triangleVertices[(i + 1) % triangleVertices.Count];

                        // Need to store / pass this by value
                        if (Util.IntersectLineSegments(vertOne.position, vertTwo.position, localPointOne, localPointTwo, ref intersectPoint))
                        {
                            // Interpolate the UV and color data at the intersection point
                            // Hilariously this still works in 3D since it's all planar on 
                            // the cut plane, but it'll probably break in Awesome Mode.
                            float edgeLen = vertTwo.position.x - vertOne.position.x;
                            float lerpT = 0f;

                            if (edgeLen == 0f)
                            {
                                lerpT = Mathf.Abs((intersectPoint.y - vertOne.position.y) / (vertTwo.position.y - vertOne.position.y));
                            }
                            else
                            {
                                lerpT = Mathf.Abs((intersectPoint.x - vertOne.position.x) / edgeLen);
                            }
                        
 
                            Vector2 newUv = Vector2.Lerp(vertOne.uv, vertTwo.uv, lerpT);
                            Color32 newColor = Color32.Lerp(vertOne.color, vertTwo.color, lerpT);

                            // Because after an intersection we actually have 4 points on the polygon triangle,
                            // keep track of these indices in the triangleVertices list for later.
                            i++;
                            triangleVertices.Insert(i, new Vertex(intersectPoint, newUv, newColor));
                            newVertices.Add(i);
                        }
                    }

                    // The final triangle configuration *should* always give me two new verts
                    // after intersecting.
                    if (newVertices.Count != 2)
                    {
                        Vector3 centroid = Util.CalculateCentroid(v0, v1, v2);
                        MeshBuilder meshBuilder = GetSide(centroid) ? rightMeshBuilder : leftMeshBuilder;
                        if (meshBuilder != null)
                        {
                            meshBuilder.AddTriangle();
                            // These read originalMesh.uv and colors32 again instead of the cached
                            // arrays. Each property read returns a fresh array copy from Unity.
                            meshBuilder.AddVertex(v0, originalMesh.uv[idx0], originalMesh.colors32[idx0]);
                            meshBuilder.AddVertex(v1, originalMesh.uv[idx1], originalMesh.colors32[idx1]);
                            meshBuilder.AddVertex(v2, originalMesh.uv[idx2], originalMesh.colors32[idx2]);

                            if (meshBuilder == rightMeshBuilder)
                                numRightTris++;
                            else
                                numLeftTris++;
                        }

                        numErrorTriangles++;
                    }
                    else
                    {
                        sideOne.Clear();
                        // Walking forward from one cut point to the other gives one closed piece.
                        // For A,P,B,C,Q, the walk from index 1 to 4 gives P,B,C,Q (a quad), and
                        // the reverse walk gives Q,A,P (a triangle).
                        WalkTriangleEdges(triangleVertices, newVertices[0], newVertices[1], 1, sideOne);

                        sideTwo.Clear();
                        WalkTriangleEdges(triangleVertices, newVertices[1], newVertices[0], 1, sideTwo);

                        // Only sideOne is tested. sideTwo is placed on the other side, so both
                        // pieces always go to opposite builders.
                        bool side = GetSide(CalculateCentroid(sideOne));

                        AddTrianglesToMesh(sideOne, side ? rightMeshBuilder : leftMeshBuilder);
                        AddTrianglesToMesh(sideTwo, side ? leftMeshBuilder : rightMeshBuilder);

                        numIntersectedTris++;
                        numIntersectedTriangles++;
                    }

                }
            }

            // Create game objects for the two new meshes
            var leftObject = false;
            var rightObject = false;

            // Only perform mesh splitting if something actually happened here.
            if (numIntersectedTris > 0 || numLeftTris > 0 || numRightTris > 0)
            {
                if (debugDrawMesh)
                {
                    DebugUtil.DebugDrawMesh(leftMeshBuilder, mesh.transform, Color.green);
                    DebugUtil.DebugDrawMesh(rightMeshBuilder, mesh.transform, Color.blue);
                }

                if (generateNewMeshes)
                {
                    // Why the hell does the sharedMaterial only come out correctly like this
                    Material originalMaterial = mesh.GetComponent<Renderer>().sharedMaterial;
                    if (originalMesh.subMeshCount > 1)
                    {
                        originalMaterial = mesh.GetComponent<Renderer>().sharedMaterials[subMeshIndex];
                    }

                    // Phsyics bodies are ONLY created for the first subMesh encountered in the loop
                    bool meshSupportsPhysics = subMeshIndex == 0;

                    SplitMesh leftSplitObject = CreateGameObjectForMesh(leftMeshBuilder, originalMaterial, mesh, true, meshSupportsPhysics);
                    SplitMesh rightSplitObject = CreateGameObjectForMesh(rightMeshBuilder, originalMaterial, mesh, false, meshSupportsPhysics);

                    // CutPhysics needs both children to exist before their colliders are filled
                    // in. The cut points passed here are already in local space.
                    if (mesh.hasPhysics && meshSupportsPhysics)
                    {
                        CutPhysics(mesh, leftSplitObject, rightSplitObject, localPointOne, localPointTwo, output);
                    }

                    if (leftSplitObject != null)
                    {
                        output.newObjects.Add(leftSplitObject);
                        output.left.Add(leftSplitObject.splittableMesh);
                        leftObject = true;
                    }

                    if (rightSplitObject != null)
                    {
                        output.newObjects.Add(rightSplitObject);
                        output.right.Add(rightSplitObject.splittableMesh);
                        rightObject = true;
                    }

                    // By definition if the mesh is in this branch, it was cut somewhere. Add it to this list so we can
                    // disable all of these split objects when everything else is done.
                    if (leftObject || rightObject)
                    {
                        output.splitParentObjects.Add(mesh);
                    }
                }
            }
            else
            {
                // This split mesh didn't get cut AT ALL.  
                if (GetSide(v0))
                {
                    output.right.Add(mesh);
                }
                else
                {
                    output.left.Add(mesh);
                }
            }

            // Builders that were handed to a new SplitMesh stay owned by that object until
            // ReturnSplitMesh. Only builders that were not handed over go back to the pool here. A
            // null builder is ignored.
            if (leftObject == false)
            {
                ReturnMeshBuilder(leftMeshBuilder);
            }

            if (rightObject == false)
            {
                ReturnMeshBuilder(rightMeshBuilder);
            }

            // This counts once per submesh, even when nothing was cut.
            numMeshesCut++;           
        }     
    }   

    public static void CutPhysics(SplittableMesh parent, SplitMesh leftChild, SplitMesh rightChild, Vector2 cutPointOne, Vector2 cutPointTwo, Output output)
    {
        bool testing = false;
        if (testing)
        {
            _polygonCutOutput.Clear();
            CutPolygon(parent.GetEdgePhysics(0).points, cutPointOne, cutPointTwo, true, _polygonCutOutput);

            if (leftChild != null)
            {
                leftChild.splittableMesh.GetEdgePhysics(0).points = _polygonCutOutput.left.ToArray();
            }

            if (rightChild != null)
            {
                rightChild.splittableMesh.GetEdgePhysics(0).points = _polygonCutOutput.right.ToArray();
            }
        }
        else
        {
            // Algorithm input is always obviously local space, output is also always local space.
            _concavePolygonCutOutput.Clear();

            bool isSolid = parent.solidPhysics;
            // All collider outlines add to one shared static output. The index of each output
            // piece therefore lines up with a child collider index, not with the parent collider
            // it came from.
            for (int i = 0; i < parent.usedPhysics; i++)
            {
                if (isSolid)
                {
                    CutConcavePolygon(parent.edgePhysicsList[i].points, cutPointOne, cutPointTwo, isSolid, _concavePolygonCutOutput, parent.transform);
                }
                else
                {
                    CutNONSOLIDConcavePolygon(parent.edgePhysicsList[i].points, cutPointOne, cutPointTwo, isSolid, _concavePolygonCutOutput, parent.transform);
                }
            }

            if (leftChild != null)
            {
                for (int i = 0; i < _concavePolygonCutOutput.left.Count; i++)
                {
                    OutputPoly outputPoly = _concavePolygonCutOutput.left[i];
                    // Pieces with fewer than two points cannot form an edge and are skipped. This
                    // leaves the child collider at that index unchanged.
                    if (outputPoly.points.Count < 2)
                    {
                        continue;
                    }
                    EdgeCollider2D collider = leftChild.splittableMesh.GetEdgePhysics(i);
                    collider.points = outputPoly.points.ToArray();
                }
            }

            if (rightChild != null)
            {
                for (int i = 0; i < _concavePolygonCutOutput.right.Count; i++)
                {
                    OutputPoly outputPoly = _concavePolygonCutOutput.right[i];
                    if (outputPoly.points.Count < 2)
                    {
                        continue;
                    }
                    EdgeCollider2D collider = rightChild.splittableMesh.GetEdgePhysics(i);
                    collider.points = outputPoly.points.ToArray();
                }
            }
        }
    }

    // Creates a transform that gets dynamically positioned at the intersection to use as
    // a relative parent for the stitchers and multi-platforms.
    public static IntersectionStitcher CreateStitchedIntersection(Vector2 intersection, SplitMesh source, SplitMesh target)
    {
        GameObject stitcherObj = new GameObject("IntersectionStitcher");
        stitcherObj.transform.parent = source.transform;
        stitcherObj.transform.position = intersection;

        GameObject targetObj = new GameObject("IntersectionStitcherTarget");
        targetObj.transform.parent = target.transform;
        targetObj.transform.position = intersection;

        IntersectionStitcher stitcher = stitcherObj.AddComponent<IntersectionStitcher>();
        stitcher.SetData(intersection, targetObj.transform);
        return stitcher;
    }


    /// <summary>
    /// Splits a polygon based on a linear intercept, for now
    /// doesn't make any guarantees about planes. (that may change in the future)
    /// 
    /// In the future the guarantee that the output polygon will be drawn clockwise may change too.
    /// </summary>
    public static void CutPolygon(IList<Vector2> points, Vector2 cutPointOne, Vector2 cutPointTwo, bool solidObject, PolygonOutput output)
    {
        Assert.True(points.Count >= 2, "Polygon does not have enough points to cut!");

        List<Vector2> left = output.left;
        List<Vector2> right = output.right;

        Vector2 intersection = new Vector2();

        // Starting from the last point closes the loop, so the edge from the last point back to
        // the first is also tested.
        Vector2 lastPoint = points[points.Count - 1];
        bool lastSide = GetSide(cutPointOne, cutPointTwo, lastPoint);

        // We're looping and offsetting by one
        // step.
        for (int i = 0; i < points.Count; i++)
        {
            Vector2 point = points[i];
            bool side = GetSide(cutPointOne, cutPointTwo, point);

            // They're different so we crossed the cut plane, need to 
            // find where it occurs so we can insert a new point.
            if (side != lastSide)
            {
                // Detect plane intersection and insert the point.
                // At this point, we don't have any new points to emit so we track
                // whether we've found an intersection or not elsewhere.
                if (Util.IntersectLineSegmentsV2(lastPoint, point, cutPointOne, cutPointTwo, ref intersection))
                {
                    // An intersection point goes into both outputs so that each half's outline
                    // meets at the cut.
                    left.Add(intersection);
                    right.Add(intersection);
                } 
                else
                {
                    UnityEngine.Debug.LogError("Did not intersect for some reason!");
                }
            }

            // We're adding the vertex as usual here, even while we're also inserting 
            // a new point above on any curve crossings.
            if (side)
            {
                right.Add(point); 
            }
            else
            {
                left.Add(point);
            }

            lastPoint = point;
            lastSide = side;
        }
        
        if (solidObject)
        {
            // Solid outlines are closed by repeating the first point when it isn't already last.
            if (left.Count > 0 && left[0] != left[left.Count-1])
            {
                left.Add(left[0]);
            }

            if (right.Count > 0 && right[0] != right[right.Count-1])
            {
                right.Add(right[0]);
            }
        }
    }

    public static void CutConcavePolygon(IList<Vector2> points, Vector2 cutPointOne, Vector2 cutPointTwo, bool solidObject, ConcavePolygonOutput output, Transform xform)
    {
        // List of cloned output subsets.
        List<OutputPoly> storedOutputs = new List<OutputPoly>();

        // When emitting new intersection points we have to keep track of both sides.
        List<Vector2> intersections = new List<Vector2>();
        List<OutputPoly> sortedOutputs = new List<OutputPoly>();

        Vector2 intersection = new Vector2();

        // soft first intersection detection, although this is probably better served by
        // a better sorting algorithm that can "go to the left" if the intersection works out.
        // maybe later. :P
        Vector2 lastPoint = points[points.Count - 1];
        for (int i = 0; i < points.Count; i++)
        {
            Vector2 point = points[i];
            if (Util.IntersectLineSegmentsV2(lastPoint, point, cutPointOne, cutPointTwo, ref intersection))
            {
                Debug.DrawLine(xform.TransformPoint(lastPoint), xform.TransformPoint(point), Color.yellow);
                DebugUtil.DebugDrawCircle(xform.TransformPoint(intersection), 0.4f, Color.yellow, 0f, false);

                intersections.Add(intersection);
                sortedOutputs.Add(null);
            }

            lastPoint = point;
        }

        // A closed outline has to cross the line an even number of times for the points to be
        // paired after sorting.
        Assert.True(intersections.Count % 2 == 0, "Uneven number of intersections !!");

        // Sort all of the intersection points
        intersections.Sort(IntersectionSorter);

        OutputPoly currentOutput = new OutputPoly();
        storedOutputs.Add(currentOutput);

        bool lastPolyAssignment = currentOutput.side = GetSide(cutPointOne, cutPointTwo, points[0]);

        for (int i = 0; i < points.Count; i++)
        {
            Vector2 point = points[i];
            Vector2 nextPoint = points[(i + 1) % points.Count];

            currentOutput.points.Add(point);

            // This uses the same segment test as the first pass, so each intersection found here
            // also appears in the intersections list, where GetPairPoint matches it by exact
            // equality.
            if (Util.IntersectLineSegmentsV2(point, nextPoint, cutPointOne, cutPointTwo, ref intersection))
            {
                currentOutput.points.Add(intersection);

                int pairIntersectionIndex = -1;
                // The pair point is added right after the intersection, so the piece's outline
                // runs along the cut to its paired crossing.
                Vector2 pairPoint = GetPairPoint(intersection, intersections, out pairIntersectionIndex);
                currentOutput.points.Add(pairPoint);
                // When the pair's slot already holds a polygon, the walk has returned to an
                // existing piece and goes on appending to it. Otherwise the current piece is
                // stored against the pair and a new piece starts on the opposite side.
                if (sortedOutputs[pairIntersectionIndex] != null)
                {
                    currentOutput = sortedOutputs[pairIntersectionIndex];
                    lastPolyAssignment = currentOutput.side;
                }
                else
                {
                    sortedOutputs[pairIntersectionIndex] = currentOutput;
                    currentOutput = new OutputPoly();
                    currentOutput.side = !lastPolyAssignment;
                    storedOutputs.Add(currentOutput);

                    currentOutput.points.Add(intersection);
                    lastPolyAssignment = !lastPolyAssignment;
                }
            }
        }

        foreach (OutputPoly poly in storedOutputs)
        {

            List<OutputPoly> outList = poly.side ? output.right : output.left;
            outList.Add(poly);
        }
    }

    public static void CutNONSOLIDConcavePolygon(IList<Vector2> points, Vector2 cutPointOne, Vector2 cutPointTwo, bool solidObject, ConcavePolygonOutput output, Transform xform)
    {
        // List of cloned output subsets.
        List<OutputPoly> storedOutputs = new List<OutputPoly>();
        
        Vector2 intersection = new Vector2();

        OutputPoly currentOutput = new OutputPoly();
        storedOutputs.Add(currentOutput);

        bool lastPolyAssignment = GetSide(cutPointOne, cutPointTwo, points[0]);
        currentOutput.side = lastPolyAssignment;
        
        // An open outline has no closing edge from the last point back to the first, so the walk
        // stops one short. The last point is added after the loop.
        for (int i = 0; i < points.Count-1; i++)
        {
            Vector2 point = points[i];
            Vector2 nextPoint = points[i+1];

            currentOutput.points.Add(point);

            if (Util.IntersectLineSegmentsV2(point, nextPoint, cutPointOne, cutPointTwo, ref intersection))
            {
                currentOutput.points.Add(intersection);
                // For open outlines, each crossing starts a new piece on the other side, and the
                // crossing point is shared by both pieces.
                output.intersectionPoints.Add(intersection);

                // Add one and start a new output only on the (opposite) side.
                currentOutput = new OutputPoly();
                currentOutput.side = !lastPolyAssignment;
                storedOutputs.Add(currentOutput);

                currentOutput.points.Add(intersection);
                lastPolyAssignment = !lastPolyAssignment;
                
            }
        }

        currentOutput.points.Add(points[points.Count-1]);

        foreach (OutputPoly poly in storedOutputs)
        {

            List<OutputPoly> outList = poly.side ? output.right : output.left;
            outList.Add(poly);
        }
    }

    private static Vector2 GetPairPoint(Vector2 point, List<Vector2> intersections, out int intersectionIndex)
    {
        for (int i = 0; i < intersections.Count; i++)
        {
            if (point == intersections[i])
            {
                // if there are a bunch of intersections, it's also the closest one.
                intersectionIndex = i / 2;
                return intersections[i % 2 == 0 ? i + 1 : i - 1];
            }
        }
        // On a failed match the index is -1. Callers that index sortedOutputs with it would throw.
        Assert.True(false, "No pair point found, ruh roh");
        intersectionIndex = -1;
        return point;
    }

    private static int IntersectionSorter(Vector2 a, Vector2 b)
    {
        // The sorter compares b against a, so the order is descending. A tie on y falls back to x.
        float val = b.y - a.y;
        if(val == 0f)
        {
            val = b.x - a.x;
        }

        return val < 0 ? -1 : val > 0 ? 1 : 0;
    }

    public void DeactivateSplitParents(Output output)
    {
        MeshDeactivationManager.DeactivateList(output.splitParentObjects);
    }

    /// <summary>
    /// The Vector3 and Vector2 overloads give the same result using the cached local cut points.
    /// True means the point is strictly on the positive side.
    /// </summary>
    private bool GetSide(Vector3 testPos)
    {
        float lineIncX = localPointTwo.x - localPointOne.x;
        float lineIncY = localPointTwo.y - localPointOne.y;
        return (lineIncX * (testPos.y - localPointOne.y) - lineIncY * (testPos.x - localPointOne.x)) > 0;
    }

    private bool GetSide(Vector2 testPos)
    {
        float lineIncX = localPointTwo.x - localPointOne.x;
        float lineIncY = localPointTwo.y - localPointOne.y;
        return (lineIncX * (testPos.y - localPointOne.y) - lineIncY * (testPos.x - localPointOne.x)) > 0;
    }

    private static bool GetSide(Vector2 localPointOne, Vector2 localPointTwo, Vector2 testPos)
    {
        float lineIncX = localPointTwo.x - localPointOne.x;
        float lineIncY = localPointTwo.y - localPointOne.y;
        return (lineIncX * (testPos.y - localPointOne.y) - lineIncY * (testPos.x - localPointOne.x)) > 0;
    }

    List<Vertex> WalkTriangleEdges(List<Vertex> vertexList, int startIndex, int endIndex, int direction, List<Vertex> newVertices)
    {
        int i = startIndex;
        // This is a do-while, so the start vertex is always added. The end vertex is added after
        // the loop, which includes both cut points in each piece.
        do
        {
            newVertices.Add(vertexList[i]);

            i += direction;
            if (i < 0)
            {
                i = vertexList.Count-1;
            }
            if (i >= vertexList.Count)
            {
                i = 0;
            }
        }
        while (i != endIndex);

        newVertices.Add(vertexList[i]);

        return newVertices;
    }

    void AddTrianglesToMesh(List<Vertex> triangleVertices, MeshBuilder meshBuilder)
    {
        // Nice to be able to call this with null params!
        if (meshBuilder == null)
        {
            return;
        }

        Vertex v0 = triangleVertices[0];
        Vertex v1 = triangleVertices[1];
        Vertex v2 = triangleVertices[2];

        // A four-vertex piece is fanned from v0 into (0,1,2) and (0,2,3). This assumes the quad is
        // convex, which holds for a triangle cut by a line.
        if (triangleVertices.Count == 4)
        {
            Vertex v3 = triangleVertices[3];

            meshBuilder.AddTriangle(meshBuilder.CurrentVertex, meshBuilder.CurrentVertex + 1, meshBuilder.CurrentVertex + 2);
            meshBuilder.AddVertex(v0.position, v0.uv, v0.color);
            meshBuilder.AddVertex(v1.position, v1.uv, v1.color);
            meshBuilder.AddVertex(v2.position, v2.uv, v2.color);
            meshBuilder.AddTriangle(meshBuilder.CurrentVertex, meshBuilder.CurrentVertex + 1, meshBuilder.CurrentVertex + 2);
            meshBuilder.AddVertex(v0.position, v0.uv, v0.color);
            meshBuilder.AddVertex(v2.position, v2.uv, v2.color);
            meshBuilder.AddVertex(v3.position, v3.uv, v3.color);
        }
        else
        {
            meshBuilder.AddTriangle(meshBuilder.CurrentVertex, meshBuilder.CurrentVertex + 1, meshBuilder.CurrentVertex + 2);
            meshBuilder.AddVertex(v0.position, v0.uv, v0.color);
            meshBuilder.AddVertex(v1.position, v1.uv, v1.color);
            meshBuilder.AddVertex(v2.position, v2.uv, v2.color);
            
        }
    }


    private SplitMesh CreateGameObjectForMesh(MeshBuilder meshBuilder, Material originalMaterial, SplittableMesh originalObject, bool isLeft, bool canHavePhysics)
    {
        // No point in creating game meshes or game objects from empty mesh data
        if (meshBuilder == null)
        {
            return null;
        }

        float oldTime = Time.realtimeSinceStartup;

        meshBuilder.UpdateMesh();
        // The pool is chosen here by the parent's physics flag. ReturnSplitMesh chooses by the
        // child's own flag, so the two must agree or objects end up in the wrong pool.
        SplitMesh splitMesh = (originalObject.hasPhysics && canHavePhysics ? physicsMeshPool : meshPool).GetObject<SplitMesh>();
        splitMesh.meshBuilder = meshBuilder;

        // World position is copied, but rotation and scale are copied as local values. This
        // matches only when the child's parent has the same transform chain.
        splitMesh.xform.position = originalObject.xform.position;
        splitMesh.xform.localRotation = originalObject.xform.localRotation;
        splitMesh.xform.localScale = originalObject.xform.localScale;

        splitMesh.meshRenderer.sharedMaterial = originalMaterial;
        splitMesh.meshFilter.sharedMesh = meshBuilder.mesh;
        splitMesh.meshRenderer.sortingLayerID = originalObject.meshRenderer.sortingLayerID;
        splitMesh.meshRenderer.sortingOrder = originalObject.meshRenderer.sortingOrder;


        splitMesh.parentObject = originalObject;
        splitMesh.parent = originalObject.xform.gameObject;
        splitMesh.InheritProperties();
        splitMesh.RecalculateBounds();
        originalObject.children.Add(splitMesh);

        // This measures only mesh upload and object setup, not the triangle splitting.
        timeSpentBuildingMeshes += Time.realtimeSinceStartup - oldTime;
        numObjectsCreated++;

        if (OnCreateMesh != null)
        {
            OnCreateMesh(splitMesh);
        }

        return splitMesh;
    }

    public static void ResetCounters()
    {
        numObjectsCreated = 0;
        numDegenerates = 0;
        numMeshesCut = 0;
        numErrorTriangles = 0;
        numNonIntersectedTriangles = 0;
        numIntersectedTriangles = 0; 
        timeSpentBuildingMeshes = 0f;
    }

    /// <summary>
    /// Averages the vertex positions in the XY plane.
    /// </summary>
    /// <param name="points">The vertices to average.</param>
    /// <returns>The average position, with z set to zero.</returns>
    public static Vector3 CalculateCentroid(List<Vertex> points)
    {
        Vector3 centroid = new Vector3();
        int n = points.Count;
        for (int i = n - 1; i >= 0; --i)
        {
            Vertex point = points[i];
            centroid.x += point.position.x;
            centroid.y += point.position.y;
        }

        // An empty list divides by zero and gives NaN components.
        return new Vector3(centroid.x / n, centroid.y / n, 0f);
    }

    private MeshBuilder GetMeshBuilder()
    {
        return GlobalPools.meshBuilders.GetObject();
    }


    public void ReturnMeshBuilder(MeshBuilder meshBuilder)
    {
        // If it breaks... dont re-add it? some protection.
        if (meshBuilder == null)
        {
            return;
        }

        // The builder is reset before pooling so that the next GetMeshBuilder starts with no
        // vertices.
        meshBuilder.Reset();
        GlobalPools.meshBuilders.PutObject(meshBuilder);

    }

    public void ReturnSplitMesh(SplitMesh mesh)
    {   
        mesh.PoolReset();
        ReturnMeshBuilder(mesh.meshBuilder);

        if (mesh.splittableMesh.hasPhysics)
        {
            physicsMeshPool.PutObject(mesh.gameObject);
        }
        else
        {
            meshPool.PutObject(mesh.gameObject);
        }
    }

    void CreateDebugMarker(Vector3 pos, string name)
    {
        GameObject debugObj = new GameObject(name);
        debugObj.transform.position = pos;
    }  
}



public class FoldCover : MonoBehaviour 
{
    public Transform inner;
    
    public float Scale
    {
        get
        {
            // The inner scale is stored as half of Scale. Setting 4 stores 2, and reading gives 4
            // back.
            return inner.localScale.y * 2;
        }
        set
        {
            Vector3 scale = inner.localScale;
            scale.y = value * 0.5f;
            inner.localScale = scale;
        }
    }
}
