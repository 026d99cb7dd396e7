/*
 * Stores units in a region quadtree. Each node keeps up to a fixed number of units whose XY
 * position falls inside its square boundary. Once full, it splits into four quarter-size children
 * that take later arrivals. Insert, Remove, QueryRange, Clear, AsList and Count all recurse
 * through the same four child fields, which are either all null or all set, so each method checks
 * only the first. Positions are read from each unit's transform at call time, so a unit that moves
 * stays in its old node until it is removed and reinserted.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Diagnostics;
 
[System.Serializable]
public class QuadTree
{
    public QuadTreeNodeBoundary boundary;
    /// <summary>
    /// Number of units a node holds before later inserts are passed to its children; it is also the
    /// starting capacity of each node's list.
    /// </summary>
    private int _nodeCapacity = 100;
    public List<BasicUnit> unitsHeld;
    
    //Child nodes on this node
    public QuadTree _childNodeI;//NE//Right Top
    public QuadTree _childNodeII;//SE//Right Bottom
    public QuadTree _childNodeIII;//SW//Left Bottom
    public QuadTree _childNodeIV;//NW//Left Top
    
    /// <summary>
    /// The boundary has zero extents at the origin, so Contains accepts only the exact point (0,0).
    /// </summary>
    public QuadTree()
    {
        unitsHeld = new List<BasicUnit>(_nodeCapacity);
        boundary = new QuadTreeNodeBoundary(Vector2.zero, Vector2.zero);
    }
    
    /// <summary>
    /// Square node centred on the position's X and Y, with Z dropped, and the same half-width on
    /// both axes.
    /// </summary>
    public QuadTree(Vector3 position,float extents)
    {
        unitsHeld = new List<BasicUnit>(_nodeCapacity);
        boundary = new QuadTreeNodeBoundary(new Vector2(position.x,position.y), new Vector2(extents,extents));
    }

    public int Count
    {
        get
        {
            int count = this.unitsHeld.Count;
            
            // Subdivide sets all four children together, so testing the first is enough.
            if (this._childNodeI != null)
            {
                count += this._childNodeI.Count;
                count += this._childNodeII.Count;
                count += this._childNodeIII.Count;
                count += this._childNodeIV.Count;
            }

            return count;
        }
    }

    /// <summary>
    /// Moves this node's centre and re-centres each child halfway between the new centre and the
    /// matching corner, while extents stay as they are; for example, centre (2,0) with extents 4
    /// gives Right 6 and Top 4, so NE moves to (4,2).
    /// </summary>
    public void UpdatePosition(Vector2 newPosition)
    {
        this.boundary.position = newPosition;

        if (this._childNodeI != null)
        {
            this._childNodeI.UpdatePosition((this.boundary.position + new Vector2(boundary.Right, boundary.Top)) / 2);
            this._childNodeII.UpdatePosition((this.boundary.position + new Vector2(boundary.Right, boundary.Bottom)) / 2);
            this._childNodeIII.UpdatePosition((this.boundary.position + new Vector2(boundary.Left, boundary.Bottom)) / 2);
            this._childNodeIV.UpdatePosition((this.boundary.position + new Vector2(boundary.Left, boundary.Top)) / 2);
        }
    }
    
    /// <summary>
    /// Returns false when the point lies outside this node; a full node creates children on its
    /// first overflow and hands the unit to the first child that accepts it, in I, II, III, IV
    /// order. Edges are inclusive, so for a parent at the origin the point (0,3) lies in both NE
    /// and NW and lands in NE.
    /// </summary>
    public bool Insert(BasicUnit unit)
    {
        Vector3 pos = unit.transform.position;
        Vector2 pos2D = new Vector2(pos.x, unit.transform.position.y);

        if (!this.boundary.Contains(pos2D))
            return false;

        //segreate units by capacity
        if (this.unitsHeld.Count < _nodeCapacity)
        {
            this.unitsHeld.Add(unit);
            return true;
        }
        else
        {
            if (this._childNodeI == null)
                Subdivide();

			//New inserted units to child nodes
            if (this._childNodeI.Insert(unit))
                return true;
            if (this._childNodeII.Insert(unit))
                return true;
            if (this._childNodeIII.Insert(unit))
                return true;
            if (this._childNodeIV.Insert(unit))
                return true;
        }

        return false;
    }
    
    /// <summary>
    /// Matches by reference, not by position, so a unit that moved since insertion is still found;
    /// the first match in depth-first order is removed and the search stops.
    /// </summary>
    public bool Remove(BasicUnit unitToRemove)
    { 
        if (unitsHeld.Contains(unitToRemove))
        {
            unitsHeld.Remove(unitToRemove);
            return true;
        }
        else
        {
            if (this._childNodeI != null)
            {
                if (this._childNodeI.Remove(unitToRemove))
                    return true;
                if (this._childNodeII.Remove(unitToRemove))
                    return true;
                if (this._childNodeIII.Remove(unitToRemove))
                    return true;
                if (this._childNodeIV.Remove(unitToRemove))
                    return true;
            }
        }
           
        return false;
    }

    /// <summary>
    /// Builds a square range centred on point whose half-width is extents.
    /// </summary>
    public List<BasicUnit> QueryRange(Vector2 point, float extents)
    {
        QuadTreeNodeBoundary b = new QuadTreeNodeBoundary(point, new Vector2(extents, extents));
        return this.QueryRange(b);
    }

    //Collects the held units that lie in range
    public List<BasicUnit> QueryRange(QuadTreeNodeBoundary range)
    {
        // Elapsed time is logged only above 10 ms and only on nodes with children, because both
        // earlier returns skip the log.
        Stopwatch sw = new Stopwatch();
        sw.Start();

        List<BasicUnit> unitsInRange = new List<BasicUnit>();
        
        // Prunes whole subtrees that cannot overlap the range; the units of overlapping nodes are
        // still tested one by one.
        if (boundary.Intersects(range) == false)
            return unitsInRange;

        foreach (BasicUnit unit in this.unitsHeld)
        {
            Vector3 pos = unit.transform.position;
            if (range.Contains(new Vector2(pos.x, pos.y)))
                unitsInRange.Add(unit);
        }

        if (this._childNodeI == null)
            return unitsInRange;

        unitsInRange.AddRange(this._childNodeI.QueryRange(range));
        unitsInRange.AddRange(this._childNodeII.QueryRange(range));
        unitsInRange.AddRange(this._childNodeIII.QueryRange(range));
        unitsInRange.AddRange(this._childNodeIV.QueryRange(range));

        sw.Stop();

        if(sw.Elapsed.TotalSeconds > 0.01f) UnityEngine.Debug.Log("QuadTree.QueryTime=" + sw.Elapsed + "(" + unitsInRange.Count + " units)");
        return unitsInRange;
    }

    //Clear each node (and their child nodes)
    public void Clear()
    {
        // Children are kept rather than dropped, so the tree keeps its shape, Count and QueryRange
        // still walk the empty children, and later inserts fill this node first again.
        this.unitsHeld.Clear();

        if (this._childNodeI != null)
        {
            this._childNodeI.Clear();
            this._childNodeII.Clear();
            this._childNodeIII.Clear();
            this._childNodeIV.Clear();
        }
    }

    public List<BasicUnit> AsList()
    {
        // Preallocates using Count, which walks the whole tree an extra time.
        List<BasicUnit> outList = new List<BasicUnit>(this.Count);
        outList.AddRange(this.unitsHeld);
        if (this._childNodeI == null)
            return outList;

        outList.AddRange(this._childNodeI.AsList());
        outList.AddRange(this._childNodeII.AsList());
        outList.AddRange(this._childNodeIII.AsList());
        outList.AddRange(this._childNodeIV.AsList());

        return outList;
    }

    /// <summary>
    /// Units already held stay in this node. Each child gets half of the parent's X extent and is
    /// centred midway to a corner; the Y extent is not read, so nodes are assumed square. For
    /// example, a parent at (0,0) with extents 10 gives NE at (5,5) with extents 5.
    /// </summary>
    private void Subdivide()
    {
        this._childNodeI = new QuadTree((this.boundary.position + new Vector2(boundary.Right, boundary.Top)) / 2, (this.boundary.extents.x) / 2);
        this._childNodeII = new QuadTree((this.boundary.position + new Vector2(boundary.Right, boundary.Bottom)) / 2, (this.boundary.extents.x) / 2);
        this._childNodeIII = new QuadTree((this.boundary.position + new Vector2(boundary.Left, boundary.Bottom)) / 2, (this.boundary.extents.x) / 2);
        this._childNodeIV = new QuadTree((this.boundary.position + new Vector2(boundary.Left, boundary.Top)) / 2, (this.boundary.extents.x) / 2);
    }
}
