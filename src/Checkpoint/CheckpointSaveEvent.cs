/*
 * Command event without data that asks for a checkpoint save.
 */
using BRIREVAN.Commands;

namespace BRIREVAN.Checkpoint
{
    public class CheckpointSaveEvent: CommandEvent
    {
        public CheckpointSaveEvent()
        {

        }
    }
}
