/*
 * Holds three LevelStar references for a component built on BehaviourBase.
 */
using BRIREVAN.Campaigns;
using UnityEngine;

namespace BRIREVAN.Levels
{
    public class LevelBadge
        : BehaviourBase
    {
        public LevelStar star1;
        public LevelStar star2;
        public LevelStar star3;
    }
}
