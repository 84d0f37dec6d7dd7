/*
 * Holds a segment as a begin point, an end point, a point list, an angle and a length, built from
 * given points or from an angle and an EllipseInfo via CommonMethod.CalcPntEnd. Every constructor
 * except the empty one computes length as the straight distance from the begin point to the end
 * point. The setters change one field each, so the other fields are left as they were.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace MindFusion.Charting.Silverlight
{
    internal class Pointer
    {
        private Point _bgnPnt;
        private Point _endPnt;
        private List<Point> _linePts;
        private Double _angle;
        private float _length;
        
        public Pointer() { }

        /// <summary>
        /// Both points come from CalcPntEnd at angle a, and only the second call passes lngth;
        /// length is measured from the two points rather than copied from lngth.
        /// </summary>
        public Pointer(double a, EllipseInfo ei, float lngth)
        {
            _bgnPnt = CommonMethod.CalcPntEnd(a, ei);
            _endPnt = CommonMethod.CalcPntEnd(a, ei,lngth);
            _linePts = new List<Point>();
            _linePts.Add(_bgnPnt);
            _linePts.Add(_endPnt);
            _angle = a;
            // Example: begin (0,0) and end (3,4) give sqrt(9+16) = 5, stored as a float.
            _length = (Single)Math.Sqrt((_bgnPnt.X - _endPnt.X) * (_bgnPnt.X - _endPnt.X) + (_bgnPnt.Y - _endPnt.Y) * (_bgnPnt.Y - _endPnt.Y));
        }

        public Pointer(Point b, Point e)
        {
            _bgnPnt = b; _endPnt = e;
            _linePts = new List<Point>(); _linePts.Add(b); _linePts.Add(e);
            // Only points are given, so the angle is zero.
            _angle = 0;
            _length = (Single)Math.Sqrt((_bgnPnt.X - _endPnt.X) * (_bgnPnt.X - _endPnt.X) + (_bgnPnt.Y - _endPnt.Y) * (_bgnPnt.Y - _endPnt.Y));
        }

        public Pointer(List<Point> pts, double a)
        {
            // The list is kept by reference, so later changes to pts show through GetPoints; an
            // empty list throws on pts[0]. Length spans the first to last point and ignores any
            // points between them.
            _bgnPnt = (Point)pts[0]; _endPnt = (Point)pts[pts.Count - 1]; _linePts = pts; _angle = a;
            _length = (Single)Math.Sqrt((_bgnPnt.X - _endPnt.X) * (_bgnPnt.X - _endPnt.X) + (_bgnPnt.Y - _endPnt.Y) * (_bgnPnt.Y - _endPnt.Y));
        }

        /// <summary>
        /// The begin point is given, and only the end point is computed from angle a.
        /// </summary>
        public Pointer(Point b, float a, EllipseInfo ei)
        {
            _bgnPnt = b; _angle = a;
            _endPnt = CommonMethod.CalcPntEnd((double)a, ei);
            List<Point> pt_ls = new List<Point>(); pt_ls.Add(_bgnPnt); pt_ls.Add(_endPnt);
            _linePts = pt_ls;
            _length = (Single)Math.Sqrt((_bgnPnt.X - _endPnt.X) * (_bgnPnt.X - _endPnt.X) + (_bgnPnt.Y - _endPnt.Y) * (_bgnPnt.Y - _endPnt.Y));
        }

        public Pointer(Point b, float a, EllipseInfo ei, float l)
        {
            _bgnPnt = b; _angle = a;
            _endPnt = CommonMethod.CalcPntEnd((double)a, ei, l);
            List<Point> pt_ls = new List<Point>(); pt_ls.Add(_bgnPnt); pt_ls.Add(_endPnt);
            _linePts = pt_ls;
            _length = (Single)Math.Sqrt((_bgnPnt.X - _endPnt.X) * (_bgnPnt.X - _endPnt.X) + (_bgnPnt.Y - _endPnt.Y) * (_bgnPnt.Y - _endPnt.Y));
        }

        /// <summary>
        /// Setting length does not move either point.
        /// </summary>
        public float length
        {
            get { return _length; }
            set { _length = value; }
        }

        /// <summary>
        /// Replaces only the list; beginPnt, endPnt and length keep their old values.
        /// </summary>
        public List<Point> SetPoints
        {
            set
            {
                _linePts = value;
            }
        }

        public List<Point> GetPoints
        {
            get { return _linePts; }
        }

        public Double angle
        {
            get { return _angle; }
            set { _angle = value; }
        }

        public Point beginPnt 
        {
            get { return _bgnPnt; }
            set { _bgnPnt = value; }
        }

        public Point endPnt
        {
            get { return _endPnt; }
            set { _endPnt = value; }
        }

    }
}
