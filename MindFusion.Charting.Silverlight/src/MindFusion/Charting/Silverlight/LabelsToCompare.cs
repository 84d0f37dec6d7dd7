/*
 * Sorts labels into eight 45-degree zones, using the angle that CommonMethod.RealAngle gives from
 * each label's link angle and ellipse rotation. FillArrays appends every label to the bucket for
 * its zone. GetList then hands back a bucket by zone key or by label. GetInfoCrossed maps a zone,
 * given directly or derived from a label, to NextOnly or PrevOnly, alternating around the circle.
 * The buckets are shared state that only grows, so the order of FillArrays and GetList calls
 * decides what a lookup returns.
 */
using System.Collections.Generic;

namespace MindFusion.Charting.Silverlight
{
    internal class LabelsToCompare
    {
        /// <summary>
        /// There are eight buckets, one per zone key. Each is created once and never cleared.
        /// Calling FillArrays twice with the same labels puts each label into its bucket twice.
        /// </summary>
        private List<Label> Lbl_45_ls;
        private List<Label> Lbl_90_ls;
        private List<Label> Lbl_135_ls;
        private List<Label> Lbl_180_ls;
        private List<Label> Lbl_225_ls;
        private List<Label> Lbl_270_ls;
        private List<Label> Lbl_315_ls;
        private List<Label> Lbl_360_ls;

        public LabelsToCompare()
        {
            Lbl_45_ls = new List<Label>();
            Lbl_90_ls = new List<Label>();
            Lbl_135_ls = new List<Label>();
            Lbl_180_ls = new List<Label>();
            Lbl_225_ls = new List<Label>();
            Lbl_270_ls = new List<Label>();
            Lbl_315_ls = new List<Label>();
            Lbl_360_ls = new List<Label>();
        }

        /// <summary>
        /// The odd multiples of 45 (45, 135, 225 and 315) give NextOnly. The keys 90, 180 and 270
        /// give PrevOnly, and so does every other value, including 360 or a number that is not a
        /// zone key, such as 50.
        /// </summary>
        public InfoCrossed GetInfoCrossed(int zone)
        {
            InfoCrossed info;

            switch (zone)
            {
                case 45:
                    info = InfoCrossed.NextOnly;
                    break;
                case 90:
                    info = InfoCrossed.PrevOnly;
                    break;
                case 135:
                    info = InfoCrossed.NextOnly;
                    break;
                case 180:
                    info = InfoCrossed.PrevOnly;
                    break;
                case 225:
                    info = InfoCrossed.NextOnly;
                    break;
                case 270:
                    info = InfoCrossed.PrevOnly;
                    break;
                case 315:
                    info = InfoCrossed.NextOnly;
                    break;
                default:
                    info = InfoCrossed.PrevOnly;
                    break;
            }
            return info;
        }

        /// <summary>
        /// Uses the same mapping as the zone overload, but derives the zone from the label through
        /// RealAngle and Zone. For example, if RealAngle yields 100, the zone is 135 and the result
        /// is NextOnly.
        /// </summary>
        public InfoCrossed GetInfoCrossed(Label l)
        {
            double angle = CommonMethod.RealAngle(l.Link.angle, l.eInfo.Rotation);
            InfoCrossed info;

            switch (Zone(angle))
            {
                case 45:
                    info = InfoCrossed.NextOnly;
                    break;
                case 90:
                    info = InfoCrossed.PrevOnly;
                    break;
                case 135:
                    info = InfoCrossed.NextOnly;
                    break;
                case 180:
                    info = InfoCrossed.PrevOnly;
                    break;
                case 225:
                    info = InfoCrossed.NextOnly;
                    break;
                case 270:
                    info = InfoCrossed.PrevOnly;
                    break;
                case 315:
                    info = InfoCrossed.NextOnly;
                    break;
                default:
                    info = InfoCrossed.PrevOnly;
                    break;
            }
            return info;
        }
        
        /// <summary>
        /// Places each label in its zone's bucket in input order, so within a bucket the labels
        /// keep their relative order from Label_ls.
        /// </summary>
        public void FillArrays(List<Label> Label_ls)
        {
            
            foreach (Label l in Label_ls)
            {
                double angle = CommonMethod.RealAngle(l.Link.angle, l.eInfo.Rotation);
                int zone = Zone(angle);

                AddObject(zone, l);
            }
        }
        /// <summary>
        /// Each zone key is the upper bound of its half-open range, so 30 degrees maps to 45 and
        /// exactly 45 maps to 90; anything at or above 315, or negative, falls to 360.
        /// </summary>
        private int Zone(double angle)
        {
            int zone;
            // A NaN angle fails every comparison in this chain and also lands in zone 360.
            if (0d <= angle && angle < 45d) zone = 45;
            else if (45d <= angle && angle < 90d) zone = 90;
            else if (90d <= angle && angle < 135d) zone = 135;
            else if (135d <= angle && angle < 180d) zone = 180;
            else if (180d <= angle && angle < 225d) zone = 225;
            else if (225d <= angle && angle < 270d) zone = 270;
            else if (270d <= angle && angle < 315d) zone = 315;
            else zone = 360;

            return zone;
        }
        /// <summary>
        /// Appends the label to its zone's bucket and returns that same bucket, so the result
        /// already holds l as its last element.
        /// </summary>
        private List<Label> AddObject(int zone, Label l)
        {
            List<Label> ls = new List<Label>();

            switch (zone)
            {
                case 45:
                    Lbl_45_ls.Add(l);
                    break;
                case 90:
                    Lbl_90_ls.Add(l);
                    break;
                case 135:
                    Lbl_135_ls.Add(l);
                    break;
                case 180:
                    Lbl_180_ls.Add(l);
                    break;
                case 225:
                    Lbl_225_ls.Add(l);
                    break;
                case 270:
                    Lbl_270_ls.Add(l);
                    break;
                case 315:
                    Lbl_315_ls.Add(l);
                    break;
                default:
                    Lbl_360_ls.Add(l);
                    break;
            }
            ls = GetList(zone);

            return ls;
        }
        /// <summary>
        /// Returns the bucket itself, not a copy. Adding or removing through the result changes
        /// what later lookups see. A value that is not one of the eight keys, such as 0, returns
        /// the 360 bucket.
        /// </summary>
        public List<Label> GetList(int zone)
        {
            List<Label> ls = new List<Label>();

            switch (zone)
            {
                case 45: ls = Lbl_45_ls;
                    break;
                case 90: ls = Lbl_90_ls;
                    break;
                case 135: ls = Lbl_135_ls;
                    break;
                case 180: ls = Lbl_180_ls;
                    break;
                case 225: ls = Lbl_225_ls;
                    break;
                case 270: ls = Lbl_270_ls;
                    break;
                case 315: ls = Lbl_315_ls;
                    break;
                default: ls = Lbl_360_ls;
                    break;
            }
            return ls;
        }

        /// <summary>
        /// Finds the bucket the label would go into without adding it. The result does not contain
        /// l unless FillArrays has already placed it there.
        /// </summary>
        public List<Label> GetList(Label l)
        {
            double angle = CommonMethod.RealAngle(l.Link.angle, l.eInfo.Rotation);
            int zone = Zone(angle);

            List<Label> ls = new List<Label>();

            switch (zone)
            {
                case 45: ls = Lbl_45_ls;
                    break;
                case 90: ls = Lbl_90_ls;
                    break;
                case 135: ls = Lbl_135_ls;
                    break;
                case 180: ls = Lbl_180_ls;
                    break;
                case 225: ls = Lbl_225_ls;
                    break;
                case 270: ls = Lbl_270_ls;
                    break;
                case 315: ls = Lbl_315_ls;
                    break;
                default: ls = Lbl_360_ls;
                    break;
            }
            return ls;
        }
    }
}
