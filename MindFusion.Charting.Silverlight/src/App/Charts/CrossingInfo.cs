/*
 * Holds, for one pie label, the labels it crosses on its previous side and on its next side, plus
 * a NeighborScope value, as three settable properties with no logic of their own.
 */
namespace App.Charts
{
    using System.Collections.Generic;

    internal class CrossingInfo
    {
        private List<PieLabel> crossedPrevious;
        private List<PieLabel> crossedNext;
        /// <summary>
        /// Not set by the constructor, so it keeps the enum's default value until CrossedLabels is
        /// assigned.
        /// </summary>
        private NeighborScope crossedLabels;

        public CrossingInfo()
        {
            crossedPrevious = new List<PieLabel>();
            crossedNext = new List<PieLabel>();
        }

        public List<PieLabel> CrossedPrvs
        {
            get
            {
                return this.crossedPrevious;
            }
            set
            {
                this.crossedPrevious = value;
            }
        }

        public List<PieLabel> CrossedNext
        {
            get
            {
                return this.crossedNext;
            }
            set
            {
                this.crossedNext = value;
            }
        }

        public NeighborScope CrossedLabels
        {
            get
            {
                return this.crossedLabels;
            }
            set
            {
                this.crossedLabels = value;
            }
        }
    }
}
