/*
 * Checks two dispatch rules of the process-wide EventManager.Instance. Raise calls only the
 * listeners registered for the raised object's exact runtime type. A listener that removes
 * listeners during a dispatch does not cut that dispatch short, but the removal holds for the next
 * Raise.
 */
using System.Collections.Generic;
using BRIREVAN.Commands;
using BRIREVAN.Events;
using BRIREVAN.Tips;
using Xunit;

namespace BRIREVAN.Tests
{
    /// <summary>
    /// Tests in the same xUnit collection never run in parallel, so no other test adds listeners to
    /// the shared singleton while these tests run.
    /// </summary>
    [Collection("Engine")]
    public class EventManagerTests
    {
        [Fact]
        public void RaiseDispatchesOnTheRuntimeTypeOnly()
        {
            var heard = new List<string>();
            EventManager.EventDelegate<BoardScoreEvent> onScore = e => heard.Add("score");
            EventManager.EventDelegate<BoardTargetScoreEvent> onTarget = e => heard.Add("target");
            EventManager.EventDelegate<TipResetCommandEvent> onTipReset = e => heard.Add("tipReset");
            EventManager.Instance.AddListener(onScore);
            EventManager.Instance.AddListener(onTarget);
            EventManager.Instance.AddListener(onTipReset);
            try
            {
                EventManager.Instance.Raise(new BoardTargetScoreEvent());
                // The variable has the base type CommandEvent, so the test shows that dispatch
                // follows the object's runtime type and not the static type passed to Raise;
                // onScore must also stay silent for a BoardTargetScoreEvent.
                CommandEvent command = new TipResetCommandEvent();
                EventManager.Instance.Raise(command);
                Assert.Equal(new[] { "target", "tipReset" }, heard);
            }
            finally
            {
                // Removal sits in finally because the singleton outlives the test, and a failed
                // assertion would otherwise leave these listeners registered for later tests.
                EventManager.Instance.RemoveListener(onScore);
                EventManager.Instance.RemoveListener(onTarget);
                EventManager.Instance.RemoveListener(onTipReset);
            }
        }

        [Fact]
        public void ListenersRemovedDuringADispatchStillFinishIt()
        {
            int calls = 0;
            EventManager.EventDelegate<BoardLevelUpEvent> second = e => calls++;
            EventManager.EventDelegate<BoardLevelUpEvent> first = null;
            // first is assigned after its declaration so the lambda can remove itself. The
            // expected 2 is first and second on the first Raise, then nothing on the second.
            first = e => { calls++; EventManager.Instance.RemoveListener(first); EventManager.Instance.RemoveListener(second); };
            EventManager.Instance.AddListener(first);
            EventManager.Instance.AddListener(second);
            EventManager.Instance.Raise(new BoardLevelUpEvent());
            EventManager.Instance.Raise(new BoardLevelUpEvent());
            Assert.Equal(2, calls);
        }
    }
}
