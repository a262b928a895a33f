/*
 * Turns an EventHit into a reaction for one seat. Emotion picks a sprite and Voice picks clips,
 * and both go to the RealPlay context with the seat index fixed at construction. Action sends
 * both, while ActionSprite sends only the sprite.
 */
using UnityEngine;
using Catte;

namespace AILab
{
    public class Analyze
    {
        private int index;
        private Emotion myEmotion;
        private Voice myVoice;
        private RealPlay context;

        public Analyze(RealPlay realPlay, int i)
        {
            myEmotion = new Emotion();
            myVoice = new Voice();
            context = realPlay;
            index = i;
        }
        /// <summary>
        /// from event , reaction ai
        /// </summary>
        /// <param name="action"></param>
        public void Action(EventHit action)
        {
            // The sprite is shown only when one was found, but the voice array is passed to
            // PlayVoice even when GetVoiceAudio returned null.
            Sprite emotion = myEmotion.GetEmotionSprite(action);
            AudioClip[] voice = myVoice.GetVoiceAudio(action);

            if (emotion != null)
            {
                context.ShowEmotion(index, emotion);
            }
            context.PlayVoice(index,voice);
        }

        public void ActionSprite(EventHit action)
        {
            Sprite emotion = myEmotion.GetEmotionSprite(action);
            if (emotion != null)
            {
                context.ShowEmotion(index, emotion);
            }
        }

        void SetEnviroment()
        {

        }
    }
}
