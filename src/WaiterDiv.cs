/*
 * Runs a card-dealing mini-game. The player drags from the central deck toward the seat the hand
 * animation points at, and a drag close enough in direction deals one card before play moves on to
 * the next of four seats. After 52 cards, Update starts waitToNoti once. That coroutine credits
 * DealerSalary to the stored balance, raises the player-info event and offers a choice: replay by
 * re-running OnEnable, or exit. Only the first four dealt cards stay on screen; later ones remove
 * themselves after moving.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using Catte.NgonNgu;

public class WaiterDiv : MonoBehaviour {
    public GameObject backMiddle;
    public GameObject[] players;
    public GameObject[] backCards;
    public GameObject card;
    public GameObject baseMoney;
    public GameObject backMoney;
    public Animation handAnimation;
    public UnityEngine.UI.Text numberCardLeft;
    public PlayerAvatars playerAvatar;

    /// <summary>
    /// Expected swipe direction for each seat, indexed by turn: down, right, up, left in screen
    /// space.
    /// </summary>
    private Vector2[] vectorP = new Vector2[4];
    /// <summary>
    /// True only while a press that began over backMiddle is in progress.
    /// </summary>
    private bool flag = false;
    private int count = 0;
    /// <summary>
    /// Cards dealt so far. Reaching 52 triggers the reward, then it is pushed to 53 so the reward
    /// runs once.
    /// </summary>
    private int numTurn = 0;
    private int turn = 0;
    /// <summary>
    /// Slots 0 to 3 keep the first four cards; slot 4 is reused for every later card.
    /// </summary>
    private GameObject[] temp = new GameObject[5];
    private ThongSoVanBai _thongSoVanBai =new ThongSoVanBai(4,10,0);
    /// <summary>
    /// 180 marks "no valid swipe" and is restored after each deal.
    /// </summary>
    private float angle = 180;
    private Vector2 pos1 = Vector2.zero;
    private Vector2 pos2 = Vector2.zero;
    private Vector2 deltaPos = Vector2.zero;
    private Parameters _parameter = new Parameters();
    private bool handComplete = true;

        public void OnEnable()
        {
            NotiBoard.FadeText(NgonNguFactory.Instance.NoteDealer + " " + _parameter.DealerSalary.ToString("N0", Const.CultureXu) + " " + NgonNguFactory.Instance.Currency);

            vectorP[0] = new Vector2(0, -1);
            vectorP[1] = new Vector2(1, 0);
            vectorP[2] = new Vector2(0, 1);
            vectorP[3] = new Vector2(-1, 0);

            // Clears the round state so a replay started from the dialog begins at seat 0 with 52
            // cards.
            flag = false;
            count = 0;
            turn = 0;
            numTurn = 0;
            pos1 = Vector2.zero;
            pos2 = Vector2.zero;
            deltaPos = Vector2.zero;

            destroyCard();
            backMiddle.SetActive(true);
            InitPlayers();
            handAnimation.gameObject.SetActive(true);
            // Clips "hand_div0" to "hand_div3" match turn values; the round starts pointing at
            // seat 0.
            handAnimation.clip = handAnimation.GetClip("hand_div0");
            // The legacy Animation component can only play clips marked legacy.
            handAnimation.clip.legacy = true;
            handAnimation.wrapMode = WrapMode.PingPong;
            handAnimation.Play();
        }

        /// <summary>
        /// khoi tao ban choi
        /// </summary>
        private void InitPlayers()
        {
            var listP = new List<ThongTinNguoiChoi>();
            listP.AddRange( Util.RandomNguoiChoi(_thongSoVanBai));
            playerAvatar.SetupPlayerAvatar(listP);
        }

        private void Update()
        {
            // Once all cards are dealt, input is ignored.
            if (numTurn >= 52)
            {
                if (numTurn == 52)
                {
                    StartCoroutine(waitToNoti());
                    handAnimation.gameObject.SetActive(false);
                    numTurn = 53;
                }
                return;
            }
            if (Input.GetMouseButtonDown(0))
            {
                pos1 = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                PointerEventData ped = new PointerEventData(EventSystem.current);
                ped.position = Input.mousePosition;
                List<RaycastResult> results = new List<RaycastResult>();
                // Raycasts every UI element under the pointer; a drag counts only if it starts on
                // the deck.
                EventSystem.current.RaycastAll(ped, results);
                foreach (RaycastResult raycast in results)
                {
                    if (raycast.gameObject == backMiddle)
                    {
                        flag = true;
                        break;
                    }
                }
            }
            if (Input.GetMouseButtonUp(0))
            {
                pos2 = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                if (flag == true)
                {
                    deltaPos = new Vector2(pos2.x - pos1.x, pos2.y - pos1.y);
                    if (deltaPos != Vector2.zero)
                        angle = Vector2.Angle(vectorP[turn], deltaPos);
                    // Vector2.Angle returns 0 to 180 degrees, so this accepts drags within 30
                    // degrees of the current seat's direction. For example, at turn 1 the expected
                    // direction is (1,0), and a drag of (10,5) gives about 26.6 degrees, so a card
                    // is dealt.
                    if (angle > -30 && angle < 30)
                    {
                        // The card is parented beside the hand while keeping its world position,
                        // so it starts from the deck's on-screen spot.
                        temp[count] = Instantiate(card, handAnimation.transform.parent, true);
                        temp[count].transform.SetAsLastSibling();
                        temp[count].SetActive(true);
                        iTween.MoveTo(temp[count], backCards[turn].transform.position, Const.ThoiGianBaiDiChuyen);
                        Singleton<AudioManager>.Instance.PlaySoundDiv();
                        // From the fifth card on, count stays at 4, and the card in slot 4 is
                        // destroyed 0.2 s after its move time, once it has reached the seat.
                        if (count >= 4)
                        {
                            Destroy(temp[count],Const.ThoiGianBaiDiChuyen+0.2f);
                        }
                        else
                        {
                            count++;
                        }
                        handComplete = true;
                        numTurn++;
                        numberCardLeft.text = (52 - numTurn).ToString();
                        // The last card returns before the turn advances and before flag is
                        // cleared; the 52 branch takes over on the next frame, and OnEnable resets
                        // flag on replay.
                        if (numTurn >= 52)
                        {
                            return;
                        }
                        // Wraps turn around the four seats: 0, 1, 2, 3, 0.
                        turn = (turn + 1) % 4;
                        // Keeps the hand drawn above the card just dealt.
                        handAnimation.transform.SetAsLastSibling();
                        handAnimation.clip = handAnimation.GetClip("hand_div" + turn);
                        handAnimation.Play();
                        angle = 180;
                    }
                }
                flag = false;
            }
        }

        public void OnCompleteHand()
        {
            Debug.Log("complete!");
            handComplete = true;
        }

        /// <summary>
        /// After a one-second delay, shows the reward dialog with replay and exit callbacks.
        /// </summary>
        IEnumerator waitToNoti()
        {
            yield return new WaitForSeconds(1f);

            NotiBoard.OpenNotiChoosen( NgonNguFactory.Instance.WasRewarded + ": " + _parameter.DealerSalary + " " + NgonNguFactory.Instance.Currency + "\n" + NgonNguFactory.Instance.AgainQuestion + "?", NgonNguFactory.Instance.Again, NgonNguFactory.Instance.NoAgain, () =>
            {
                Singleton<AudioManager>.Instance.PlaySoundClick(); 
                OnEnable();
            }, () =>
            {
                Singleton<AudioManager>.Instance.PlaySoundClick();
                ExitWaiterDiv();
            });
            Singleton<AudioManager>.Instance.PlayAudio("Join2");

            // The credit is saved when the dialog opens, not when the player answers, so both
            // choices keep the reward.
            ObscuredPrefs.SetLong("playerXu", ObscuredPrefs.GetLong("playerXu")+_parameter.DealerSalary);
            ObscuredPrefs.Save();
            // Raising this event refreshes subscribed balance labels, such as those in PopupThemXu
            // and UpdateLabelMakeMoney.
            GameEvents.ChangePlayerInfo.Raise();
            ResetDiv();
        }
        
        /// <summary>
        /// Clears the kept cards and the counter label; count and numTurn are reset only by
        /// OnEnable.
        /// </summary>
        void ResetDiv()
        {
            destroyCard();
            numberCardLeft.text = "52";
            backMiddle.SetActive(true);
        }

        /// <summary>
        /// Restores baseMoney and backMoney, then deactivates this object, so the next activation
        /// runs OnEnable for a fresh round.
        /// </summary>
        public void ExitWaiterDiv()
        {            
            ResetDiv();
            baseMoney.SetActive(true);
            backMoney.SetActive(true);
            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// Destroys only slots 0 to count-1, the kept cards; later cards have already been
        /// scheduled to destroy themselves.
        /// </summary>
        public void destroyCard()
        {
            for (int i = 0; i < count; i++)
            {
                if (temp[i] != null)
                {
                    Destroy(temp[i]);
                }
            }
        }
}
