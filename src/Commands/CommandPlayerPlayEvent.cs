/*
 * Empty CommandEvent subtype raised to request that playback start.
 */
using UnityEngine;
using BRIREVAN.Events;
using BRIREVAN.Extensions;

namespace BRIREVAN.Commands
{
    public class CommandPlayerPlayEvent : CommandEvent
    {
    }
}
