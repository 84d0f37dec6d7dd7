/*
 * Sorts pie labels into eight 45-degree sectors by their link angle normalized with the label's
 * rotation, and decides for each sector which neighbour side to examine. FillArrays appends each
 * label to the bucket chosen by GetZone, GetList returns those buckets, and GetInfoCrossed maps a
 * sector to NeighborScope.NextOnly or PrevOnly. Each sector is keyed by its upper bound in
 * degrees, 45 through 360. The buckets live as long as the object and are never cleared, so
 * FillArrays must run before GetList returns anything, and repeated calls add duplicates.
 */
namespace App.Charts
{
    using System.Collections.Generic;

    internal class ZoneBuckets
    {
        /// <summary>
        /// There is one bucket per sector, named by the sector's upper bound; zone360Labels also
        /// receives every angle that GetZone cannot place elsewhere.
        /// </summary>
        private List<PieLabel> zone45Labels;
        private List<PieLabel> zone90Labels;
        private List<PieLabel> zone135Labels;
        private List<PieLabel> zone180Labels;
        private List<PieLabel> zone225Labels;
        private List<PieLabel> zone270Labels;
        private List<PieLabel> zone315Labels;
        private List<PieLabel> zone360Labels;

        public ZoneBuckets()
        {
            zone45Labels = new List<PieLabel>();
            zone90Labels = new List<PieLabel>();
            zone135Labels = new List<PieLabel>();
            zone180Labels = new List<PieLabel>();
            zone225Labels = new List<PieLabel>();
            zone270Labels = new List<PieLabel>();
            zone315Labels = new List<PieLabel>();
            zone360Labels = new List<PieLabel>();
        }

        /// <summary>
        /// Sectors alternate: those ending at 45, 135, 225 and 315 map to NextOnly, while those
        /// ending at 90, 180 and 270 map to PrevOnly. Any other number, including 360 or a value
        /// that is not a sector key, falls to PrevOnly.
        /// </summary>
        public NeighborScope GetInfoCrossed(int zone)
        {
            NeighborScope scope;
            int key = zone;
            switch (key)
            {
                case 45:
                    scope = NeighborScope.NextOnly;
                    break;
                case 90:
                    scope = NeighborScope.PrevOnly;
                    break;
                case 135:
                    scope = NeighborScope.NextOnly;
                    break;
                case 180:
                    scope = NeighborScope.PrevOnly;
                    break;
                case 225:
                    scope = NeighborScope.NextOnly;
                    break;
                case 270:
                    scope = NeighborScope.PrevOnly;
                    break;
                case 315:
                    scope = NeighborScope.NextOnly;
                    break;
                default:
                    scope = NeighborScope.PrevOnly;
                    break;
            }
            return scope;
        }

        public NeighborScope GetInfoCrossed(PieLabel l)
        {
            // Uses the same angle and GetZone path as FillArrays, so the scope matches the bucket
            // the label was filed in. A normalized angle of 100 falls in [90,135), which is zone
            // 135 and gives NextOnly.
            double angle = GeometryUtils.NormalizeAngle(l.Link.angle, l.eInfo.Rotation);
            int zone = this.GetZone(angle);
            NeighborScope scope;
            int key = zone;
            switch (key)
            {
                case 45:
                    scope = NeighborScope.NextOnly;
                    break;
                case 90:
                    scope = NeighborScope.PrevOnly;
                    break;
                case 135:
                    scope = NeighborScope.NextOnly;
                    break;
                case 180:
                    scope = NeighborScope.PrevOnly;
                    break;
                case 225:
                    scope = NeighborScope.NextOnly;
                    break;
                case 270:
                    scope = NeighborScope.PrevOnly;
                    break;
                case 315:
                    scope = NeighborScope.NextOnly;
                    break;
                default:
                    scope = NeighborScope.PrevOnly;
                    break;
            }
            return scope;
        }

        /// <summary>
        /// Appends without clearing or checking for duplicates, so a label passed twice, or in two
        /// calls, sits twice in its bucket.
        /// </summary>
        public void FillArrays(List<PieLabel> Label_ls)
        {
            foreach (PieLabel label in Label_ls)
            {
                double angle = GeometryUtils.NormalizeAngle(label.Link.angle, label.eInfo.Rotation);
                int zone = this.GetZone(angle);
                List<PieLabel> bucket = this.AddToZone(zone, label);
            }
        }

        /// <summary>
        /// Lower bounds are inclusive and upper bounds exclusive, so 45.0 goes to zone 90. Anything
        /// outside [0,315), such as 315 to 360, negatives, 360 and above, or NaN, ends up in zone
        /// 360.
        /// </summary>
        private int GetZone(double angle)
        {
            int zone;
            if (0.0 <= angle && angle < 45.0)
            {
                zone = 45;
            }
            else if (45.0 <= angle && angle < 90.0)
            {
                zone = 90;
            }
            else if (90.0 <= angle && angle < 135.0)
            {
                zone = 135;
            }
            else if (135.0 <= angle && angle < 180.0)
            {
                zone = 180;
            }
            else if (180.0 <= angle && angle < 225.0)
            {
                zone = 225;
            }
            else if (225.0 <= angle && angle < 270.0)
            {
                zone = 270;
            }
            else if (270.0 <= angle && angle < 315.0)
            {
                zone = 315;
            }
            else
            {
                zone = 360;
            }
            return zone;
        }

        /// <summary>
        /// Adds the label to the matching bucket and returns that same bucket through GetList. An
        /// unlisted zone goes to zone360Labels in both steps, so the returned list is always the
        /// one just added to.
        /// </summary>
        private List<PieLabel> AddToZone(int zone, PieLabel label)
        {
            List<PieLabel> list = new List<PieLabel>();
            int key = zone;
            switch (key)
            {
                case 45:
                    this.zone45Labels.Add(label);
                    break;
                case 90:
                    this.zone90Labels.Add(label);
                    break;
                case 135:
                    this.zone135Labels.Add(label);
                    break;
                case 180:
                    this.zone180Labels.Add(label);
                    break;
                case 225:
                    this.zone225Labels.Add(label);
                    break;
                case 270:
                    this.zone270Labels.Add(label);
                    break;
                case 315:
                    this.zone315Labels.Add(label);
                    break;
                default:
                    this.zone360Labels.Add(label);
                    break;
            }
            list = GetList(zone);
            return list;
        }

        /// <summary>
        /// Returns the live bucket, not a copy, so changes a caller makes to it change what later
        /// calls see; an unlisted zone returns zone360Labels.
        /// </summary>
        public List<PieLabel> GetList(int zone)
        {
            List<PieLabel> list = new List<PieLabel>();
            int key = zone;
            switch (key)
            {
                case 45:
                    return zone45Labels;
                case 90:
                    return zone90Labels;
                case 135:
                    return zone135Labels;
                case 180:
                    return zone180Labels;
                case 225:
                    return zone225Labels;
                case 270:
                    return zone270Labels;
                case 315:
                    return zone315Labels;
                default:
                    return zone360Labels;
            }
        }

        /// <summary>
        /// Computes the label's zone the same way as FillArrays and returns that bucket, whether or
        /// not the label was actually added to it.
        /// </summary>
        public List<PieLabel> GetList(PieLabel l)
        {
            double angle = GeometryUtils.NormalizeAngle(l.Link.angle, l.eInfo.Rotation);
            int zone = this.GetZone(angle);
            List<PieLabel> list = new List<PieLabel>();
            int key = zone;
            switch (key)
            {
                case 45:
                    return zone45Labels;
                case 90:
                    return zone90Labels;
                case 135:
                    return zone135Labels;
                case 180:
                    return zone180Labels;
                case 225:
                    return zone225Labels;
                case 270:
                    return zone270Labels;
                case 315:
                    return zone315Labels;
                default:
                    return zone360Labels;
            }
        }
    }
}
