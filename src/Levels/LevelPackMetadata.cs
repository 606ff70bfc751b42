/*
 * Groups a list of LevelMetadata for FullSerializer; with opt-in member serialization, only the
 * Levels property marked fsProperty is read or written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FullSerializer;
using UnityEngine;

namespace BRIREVAN.Levels
{
    //
    // LevelPackMetadata
    //
    [fsObject(MemberSerialization = fsMemberSerialization.OptIn)]
    public class LevelPackMetadata
    {
        public LevelPackMetadata()
        {
            // Levels starts as an empty list, so ToString can always read its Count.
            Initialize();
        }
        [fsProperty]
        public List<LevelMetadata> Levels { get; set; }

        public virtual void Initialize()
        {
            Levels = new List<LevelMetadata>();
        }

        public override string ToString()
        {
            return string.Format("Levels.Count={0}", Levels.Count);
        }
    }
}
