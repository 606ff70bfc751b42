/*
 * Empty CommandEvent subtype raised after a forced stop to release loaded playback.
 */
using UnityEngine;
using BRIREVAN.Events;
using BRIREVAN.Extensions;

namespace BRIREVAN.Commands
{
    public class CommandPlayerUnloadEvent : CommandEvent
    {
    }
}
