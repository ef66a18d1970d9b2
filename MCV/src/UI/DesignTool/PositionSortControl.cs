/*
 * Pairs a control model with a position value so a list of them sorts through IComparable by that
 * value, smallest first.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MCV.Model;

namespace MCV.UI.DesignTool
{
    public class PositionSortControl : IComparable
    {
        public PositionSortControl(BaseControlModel model, Double p)
        {
            this.ControlModel = model;
            this.Point = p;
        }

        public Double Point { get; set; }
        public BaseControlModel ControlModel { get; set; }

        public int CompareTo(Object obj)
        {
            // Only Point is compared, and obj must be a PositionSortControl.
            return this.Point.CompareTo((obj as PositionSortControl).Point);
        }

    }
}
