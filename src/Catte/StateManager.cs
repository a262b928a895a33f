/*
 * Asks for confirmation before leaving the scene: BackScene opens a yes/no board whose Yes fades
 * to the previous level, while No only closes it.
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

namespace Catte
{
    public class StateManager : Singleton<StateManager>
    {
        #region Action & Event

        public void BackScene()
        {
            NotiBoard.OpenNotiChoosen("Bạn thật sự muốn thoát?",
                () =>
                {
                    Singleton<ScreenFaderSingleton>.Instance.FadeAndLoadPreviousLevel();
                }, null); 
        }

		#endregion

	}
}
