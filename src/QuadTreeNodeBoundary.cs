/*
 * Axis-aligned rectangle given by a centre and half-sizes, which the quadtree uses for point
 * containment and overlap tests.
 */
using UnityEngine;

public class QuadTreeNodeBoundary {
    public Vector2 position;
    public Vector2 extents;
    
    public QuadTreeNodeBoundary(Vector2 position, Vector2 extents)
    {
        this.position = position;
        this.extents = extents; 
    }
    
    public float Left { get { return this.position.x - this.extents.x; } }
    public float Right { get { return this.position.x + this.extents.x; } }
    public float Bottom { get { return this.position.y - this.extents.y; } }
    public float Top { get { return this.position.y + this.extents.y; } }

    /// <summary>
    /// Edges are inclusive, so a point on a border lies in both boxes that share it.
    /// </summary>
    public bool Contains(Vector2 point)
    {
        if(point.x >= this.Left && 
            point.x <= this.Right && 
            point.y >= this.Bottom && 
            point.y <= this.Top)
            return true;
        
        return false;
    }

    /// <summary>
    /// Touching edges count as overlap: centre (0,0) and centre (2,0), both with extents (1,1),
    /// share the edge x=1 and return true.
    /// </summary>
    public bool Intersects(QuadTreeNodeBoundary boundary)
    {
        if((boundary.Left <= this.Right && boundary.Right >= this.Left) &&
            (boundary.Bottom <= this.Top && boundary.Top >= this.Bottom))
            return true;

        return false;
    }
}
