/*
 * Data record for one board stack: index, segment, tile ids, top and bottom directions, and a
 * ShuffleBag. ToString formats these for logging.
 */
namespace BRIREVAN.Boards
{
    using UnityEngine;
    using System;
    using System.Collections.Generic;

    using BRIREVAN.Random;

    public class BoardStack
    {
        public int Index { get; set; }
        public BoardStackSegment Segment { get; set; }
        public List<string> Tiles { get; set; }
        public Compass Top { get; set; }
        public Compass Bottom { get; set; }
        public ShuffleBag ShuffleBag { get; set; }

        public override string ToString()
        {
            // Tiles must be non-null; tiles "a" and "b" appear as "<a,b>".
            return string.Format("{0}{1} <{2}> top:{3} bottom:{4}", Index, Segment, string.Join(",", Tiles.ToArray()), Top.ToString(), Bottom.ToString());
        }
    }
}
