/*
 * Command event that carries game load data as an untyped object; PrettyPrint is left out of
 * Newtonsoft serialization.
 */
using Newtonsoft.Json;
using BRIREVAN.Commands;
using BRIREVAN.Events;

namespace BRIREVAN.Checkpoint
{
    public class CheckpointLoadGameEvent: CommandEvent
    {
        public CheckpointLoadGameEvent()
        {
        }

        [JsonIgnore]
        public bool PrettyPrint { get; set; }

        public object Data { get; set; }
    }
}
