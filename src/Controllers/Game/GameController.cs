/*
 * Empty abstract base that game controllers share, built on the event handler.
 */
using System;
using EventHandler=BRIREVAN.Events.EventHandler;
using BRIREVAN.Events;

namespace BRIREVAN.Controllers.Game {
    public abstract class GameController : EventHandler {
    }
}
