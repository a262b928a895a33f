/*
 * Pairs an ActionType with a short target code that Emotion and Voice use to pick reactions.
 */
using UnityEngine;

namespace AILab
{
    public class EventHit
    {
        public short target;
        public ActionType type;

        public EventHit(ActionType typ, short t)
        {
            this.target = t;
            this.type = typ;
        }
    }
}
