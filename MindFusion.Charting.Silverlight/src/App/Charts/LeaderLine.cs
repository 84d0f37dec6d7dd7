/*
 * Models a leader line as an ordered list of points together with a start point, an end point, an
 * angle and a length. Each constructor fills all of these. It takes the two ends either directly
 * or from GeometryUtils calls on an EllipseRegion at a given angle. It measures the length as the
 * straight distance between those two ends. The properties then read or overwrite each field on
 * its own, and nothing recomputes the others.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;

using MindFusion.Charting;
using MindFusion.Charting.Silverlight;


namespace App.Charts{
    class LeaderLine
    {
        /// <summary>
        /// After construction these match the first and last entries of _points, but later writes
        /// through beginPnt, endPnt or SetPoints change only their own field.
        /// </summary>
        Point _beginPoint;
        Point _endPoint;
        List<Point> _points;
        double _angle;
        /// <summary>
        /// Straight distance between the two ends, not the path through every point in _points;
        /// with begin (0,0) and end (3,4) it is 5.
        /// </summary>
        float _length;


        #region constructor
        /// <summary>
        /// Leaves every field at its default: _points stays null and both ends sit at (0,0).
        /// </summary>
        public LeaderLine()
        {

        }

        /// <summary>
        /// The end comes from GeometryUtils.CalcPntEnd with lngth, but _length is measured again
        /// from the two resulting points, so it need not equal lngth.
        /// </summary>
        public LeaderLine(double a, EllipseRegion ei, float lngth)
        {
            _beginPoint =
                GeometryUtils.GetEllipsePoint(a, ei);
            _endPoint = 
                GeometryUtils.CalcPntEnd(a, ei, lngth);

            _points = new List<Point>();
            _points.Add(_beginPoint);
            _points.Add(_endPoint);

            _angle = a;

            _length =
                (float)Math.Sqrt((_beginPoint.X - _endPoint.X) * (_beginPoint.X - _endPoint.X)
                                +
                                (_beginPoint.Y - _endPoint.Y) * (_beginPoint.Y - _endPoint.Y));
        }

        public LeaderLine(Point b, Point e)
        {
            _beginPoint = b;
            _endPoint = e;

            _points = new List<Point>();
            _points.Add(b);
            _points.Add(e);
            // Two bare points carry no angle, so 0 is stored.
            _angle = 0;
            _length =
                (float)Math.Sqrt((_beginPoint.X - _endPoint.X) * (_beginPoint.X - _endPoint.X)
                                +
                                (_beginPoint.Y - _endPoint.Y) * (_beginPoint.Y - _endPoint.Y));
        }

        /// <summary>
        /// Keeps the caller's list itself, so later changes to that list show through GetPoints. An
        /// empty list throws at pts[0], and a single point gives begin equal to end and length 0.
        /// </summary>
        public LeaderLine(List<Point> pts, double a)
        {
            _beginPoint = pts[0];
            _endPoint = pts[pts.Count-1];

            
            _points = pts;
            _angle = a;
            _length =
                (float)Math.Sqrt((_beginPoint.X - _endPoint.X) * (_beginPoint.X - _endPoint.X)
                                +
                                (_beginPoint.Y - _endPoint.Y) * (_beginPoint.Y - _endPoint.Y));
        }

        /// <summary>
        /// Here b is the start and the GetEllipsePoint result for angle a is the end, the reverse
        /// of the first ellipse constructor.
        /// </summary>
        public LeaderLine(Point b, float a, EllipseRegion ei)
        {
            _beginPoint = b;
            _angle = a;
            _endPoint =
                GeometryUtils.GetEllipsePoint(a, ei);

            var c = new List<Point>();
            c.Add(_beginPoint);
            c.Add(_endPoint);

            _points = c;
            _length =
                (float)(Math.Sqrt((_beginPoint.X - _endPoint.X) * (_beginPoint.X - _endPoint.X)
                                +
                                (_beginPoint.Y - _endPoint.Y) * (_beginPoint.Y - _endPoint.Y)));
        }

        public LeaderLine(Point b, float a, EllipseRegion ei, float l)
        {
            _beginPoint = b;

            _angle = a;

            _endPoint = 
                GeometryUtils.CalcPntEnd(a, ei,l);

            var c = new List<Point>();

            c.Add(_beginPoint);
            c.Add(_endPoint);

            _points = c;
            _length =
                (float)(Math.Sqrt((_beginPoint.X - _endPoint.X) * (_beginPoint.X - _endPoint.X)
                                +
                                (_beginPoint.Y - _endPoint.Y) * (_beginPoint.Y - _endPoint.Y)));
        }
        #endregion

        #region properties

        /// <summary>
        /// Each property is a plain field accessor; writing the length or an end moves nothing
        /// else.
        /// </summary>
        public float length
        {
            get { return _length; }
            set { _length = value; }
        }

        public List<Point> SetPoints
        {
            set { _points = value; }
        }

        public List<Point> GetPoints
        {
            get { return _points; }
        }

        public double angle
        {
            get { return _angle; }
            set { _angle = value; }
        }

        public Point beginPnt
        {
            get { return _beginPoint; }
            set { _beginPoint = value; }
        }

        public Point endPnt
        {
            get { return _endPoint; }
            set { _endPoint = value; }
        }
        #endregion
    }
}
