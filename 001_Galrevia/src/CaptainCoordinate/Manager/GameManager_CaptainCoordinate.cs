using System.Collections.Generic;
using UnityEngine;

namespace CaptainCoordinate.Manager {
    /// <summary>
    /// Captain Coordinate's board: the grid points a dragged point can snap to, and the label that
    /// shows the coordinate of the point being dragged.
    /// </summary>
    public class GameManager_CaptainCoordinate : MonoBehaviour {
        public List<CoordinatePoint_CaptainCoordinate> coordinatePointList = new List<CoordinatePoint_CaptainCoordinate>();
        public UILabel currentPointDisplay;
    }
}
