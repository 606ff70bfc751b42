/*
 * Empty CommandEvent subtype raised by the reload button as a reload request.
 */
using UnityEngine;
using BRIREVAN.Events;
using BRIREVAN.Extensions;

namespace BRIREVAN.Commands
{
    public class CommandPlayerReloadEvent : CommandEvent
    {
    }
}
