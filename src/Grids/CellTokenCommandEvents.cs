/*
 * Payload types passed through the event system for grid commands: adding, removing, moving,
 * setting properties on, loading and saving cell tokens, resetting the grid, and reporting cell
 * selection. Each is a plain set of settable properties with a ToString that appends them to the
 * base event text.
 */
using BRIREVAN.Commands;
using UnityEngine;
using Event = BRIREVAN.Events.Event;

namespace BRIREVAN.Grids
{
    public class AddCellTokenCommandEvent : CommandEvent
    {
        public int Number { get; set; }
        public string Owner { get; set; }
        /// <summary>
        /// An array so one command can name several cells; ToString joins them with commas.
        /// </summary>
        public string[] From { get; set; }
        public override string ToString()
        {
            return $"{base.ToString()}, Number {Number}, Owner {Owner}, From {string.Join(",", From)}";
        }
    }
    /// <summary>
    /// Raised by VertexCell.SetSelected with Cell and Selected filled in. PointerLocation keeps its
    /// default there, and ToString leaves Selected out.
    /// </summary>
    public class GridCellSelectedEvent : Event
    {
        public bool Selected { get; set; }
        public VertexCell Cell { get; set; }
        public Vector3 PointerLocation { get; set; }
        public override string ToString()
        {
            return $"{base.ToString()}, Cell {Cell}, PointerLocation {PointerLocation}";
        }
    }
    public class GridResetCommandEvent : CommandEvent
    {
    }
    public class LoadCellTokenCommandEvent : CommandEvent
    {
        public string Filename { get; set; }
        public bool LoadFromResource { get; set; }
        public override string ToString()
        {
            return $"{base.ToString()}, Filename {Filename}, LoadFromResource {LoadFromResource}";
        }
    }
    public class MoveCellTokenCommandEvent : CommandEvent
    {
        /// <summary>
        /// Duration, inherited from CommandEvent, defaults to 1 for moves unless the sender sets
        /// another value.
        /// </summary>
        public MoveCellTokenCommandEvent()
        {
            Duration = 1f;
        }
        public string From { get; set; }
        public string To { get; set; }
        public override string ToString()
        {
            return $"{base.ToString()}, From {From}, To {To}, Duration {Duration}";
        }
    }
    public class RemoveCellTokenCommandEvent : CommandEvent
    {
        /// <summary>
        /// Several cells can be named at once; ToString joins them with commas.
        /// </summary>
        public string[] From { get; set; }
        public override string ToString()
        {
            return $"{base.ToString()}, From {string.Join(",", From)}";
        }
    }
    public class SaveCellTokenCommandEvent : CommandEvent
    {
        public string Filename { get; set; }
        public override string ToString()
        {
            return $"{base.ToString()}, Filename {Filename}";
        }
    }
    public class SetCellTokenCommandEvent : CommandEvent
    {
        public GridProperty Property { get; set; }
        public string Value { get; set; }
        /// <summary>
        /// Extra strings for the chosen GridProperty beside Value; ToString joins them with commas.
        /// </summary>
        public string[] Args { get; set; }
        public override string ToString()
        {
            return $"{base.ToString()}, Propery {Property}, Value {Value}, Args {string.Join(",", Args)}";
        }
    }
}
