/*
 * Sorts a pointer drag by its dominant axis: whichever of delta.x and delta.y has the larger
 * magnitude wins. Equal magnitudes, including no movement, give None. For example, delta (3, -5)
 * gives Vertical.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI.Pagination {
    public class DragEventAnalysis {

        public enum eDragPlane {
            Horizontal,
            Vertical,
            None
        }

        private PointerEventData data;

        public DragEventAnalysis(PointerEventData data) { this.data = data; }

        public eDragPlane DragPlane {
            get {
                if (Math.Abs(data.delta.x) > Math.Abs(data.delta.y)) {
                    return eDragPlane.Horizontal;
                } else if (Math.Abs(data.delta.y) > Math.Abs(data.delta.x)) {
                    return eDragPlane.Vertical;
                } else {
                    return eDragPlane.None;
                }
            }
        }
    }
}
