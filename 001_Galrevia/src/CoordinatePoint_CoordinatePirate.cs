/*
 * Holds one grid point's category and coordinate, and lists the 3x3 block of coordinates around
 * it, dropping any that fall outside a grid bounded symmetrically by maxGridSize.
 */
using System.Collections.Generic;
using UnityEngine;

public class CoordinatePoint_CoordinatePirate : MonoBehaviour
{
    public enum PointType
    {
        Walkable,
        Unwalkable,
        CrashLocation,FakeAnswerPoint,SubmitArea
    }

    [SerializeField]
    PointType _type;

    [SerializeField]
    Vector2 _point;

    /// <summary>
    /// Half-extent of the grid on each axis; valid coordinates run from -max to +max inclusive.
    /// </summary>
    public Vector2 maxGridSize = new Vector2(10, 10);

    public void SetPointCoordinate(Vector2 point) {
        _point = point;
    }

    public Vector2 GetPointCoordinate() {
        return _point;
    }

    public void SetPointType(PointType type)
    {
        _type = type;
    }

    public PointType GetPointType() {
        return _type;
    }

    public List<Vector2> GetSelfAndNeighboursCoordinate() {
        List<Vector2> pointList = new List<Vector2>();

        for (float i = _point.x - 1; i <= _point.x +1; i++)
        {
            for (float j = _point.y - 1; j <= _point.y+ 1 ; j++)
            {
                // Out-of-range cells are skipped, so a point at (10, 0) with bound 10 yields 6
                // coordinates instead of 9.
                if (i > maxGridSize.x || i < -maxGridSize.x || j > maxGridSize.y || j < -maxGridSize.y)
                    continue;

                pointList.Add(new Vector2(i, j) );
            }
        }

        return pointList;
    }

}
