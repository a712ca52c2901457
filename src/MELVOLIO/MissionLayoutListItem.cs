/*
 * Fills in one mission entry in the mission list and decides what a click on it does. Setup
 * receives an MInfo whose mission is localized and used for the title, reward, type and a
 * thumbnail sprite cut from a material. Requisite checks then choose between the available and
 * locked setups. Each setup assigns onSelectedAction, which OnClick invokes, so the item acts as
 * available, locked or gated as an extra mission without any further branching. Completed missions
 * show a rank badge and either a best time or a completion label.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace MELVOLIO
{
    public class MissionLayoutListItem : LayoutListItem
    {
        public Text progressTxt;
        public Text typeTxt;
        public Text rewardTxt;
        public Image badgeImg;
        public Image lockedImg;

        public Sprite[] badgeSprites;
        public GameObject newMissionLabel;

        protected Mission mission;
        protected System.Action onSelectedAction;
        /// <summary>
        /// Set during the requisite check when any prerequisite was skipped rather than completed.
        /// It is only ever switched on.
        /// </summary>
        protected bool skippedRequisite;

        protected MInfo minfo;

        public override void Setup(int index, ItemData data, System.Action<int> callback)
        {
            base.Setup(index, data, callback);
            SetCustomData(data);
        }

        private void SetCustomData(ItemData data)
        {
            // here we must to fill the info of mission (progress, name, icon)
            minfo = (MInfo)data.customData;
            this.mission = this.minfo.mission;
            mission.LocalizeStrings();
            this.title.text = mission.missionName;
            // Free flight and survival entries show no reward.
            if (mission.type == MissionType.FREEFLIGHT || mission.type == MissionType.SURVIVAL)
            {
                this.rewardTxt.text = string.Empty;
            }
            else
            {
                // The "00,0" format groups thousands with the current culture's separator and pads
                // to at least three digits. For example, 1500 becomes 1,500 and 5 becomes 005.
                this.rewardTxt.text = Localization.GlobalStr("MAP_REWARD") +": $" + mission.reward.ToString("00,0");
            }
            this.typeTxt.text = Localization.GlobalStr("MAP_TYPE") + ": " + mission.TypeText;
            this.icon.sprite = GetSpriteFromMaterial(this.mission.thumbnail);

            SetButtonAction();
        }

        public override void OnClick()
        {
            // onSelectedAction must already be set; SetButtonAction sets it during Setup.
            onSelectedAction.Invoke();
        }

        private void SetButtonAction()
        {
            bool passesAll = checkPassesRequisites();

            if (passesAll)
            {
                SetupAvailable();

            }
            else
            {
                SetupLocked();
            }
        }

        private Sprite GetSpriteFromMaterial(Material mat)
        {
            // The material's main texture must be a Texture2D. The sprite uses the region computed
            // below, with its pivot at the centre.
            Texture2D tex = mat.mainTexture as Texture2D;
            Rect frame = CalcRectFromMaterial(mat);
            return Sprite.Create(tex, frame, Vector2.one * 0.5f);
        }

        private Rect CalcRectFromMaterial(Material mat)
        {
            Rect rect = new Rect();
            Texture tex = mat.mainTexture;
            var offset = mat.mainTextureOffset;
            var scale = mat.mainTextureScale;

            // Converts the material's UV offset and scale into pixels. For example, a 1024×1024
            // texture with offset (0.5, 0) and scale (0.5, 0.5) gives a 512×512 rect at x 512, y
            // 0.
            rect.x = tex.width * offset.x;
            rect.y = tex.height * offset.y;
            rect.width = tex.width * scale.x;
            rect.height = tex.height * scale.y;

            return rect;
        }

        private bool checkPassesRequisites()
        {
            // Free-locked and coming-soon entries stay locked even with CheatMissions on. The
            // cheat unlocks everything else, and missions without prerequisites are always open.
            if (this.minfo.freeLocked)
            {
                return false;
            }
            if (this.minfo.commingSoon)
            {
                return false;
            }
            if (StateKeeper.Instance.CheatMissions)
            {
                return true;
            }
            if (this.minfo.mission.PreRequisite.Count == 0)
            {
                return true;
            }
            bool passes = true;
            for (int i = 0; i < this.mission.PreRequisite.Count; i++)
            {
                bool skipped = Player.Instance.IsMissionSkipped(this.mission.PreRequisite[i]);
                bool completed = Player.Instance.IsMissionCompleted(this.mission.PreRequisite[i]);

                // Every prerequisite must be skipped or completed. For example, with prerequisites
                // 3 and 4, where 3 is completed and 4 is skipped, the check passes and sets
                // skippedRequisite.
                passes = passes && (skipped || completed);

                skippedRequisite = skippedRequisite || skipped;
            }
            return passes;
        }

        private bool CheckExtraMission()
        {
            float sum = 0;
            Player player = Player.Instance;
            
            for (int i = 0; i < this.mission.PreRequisite.Count; i++)
            {
                sum += player.MissionRank(this.mission.PreRequisite[i]);
            }
            // Averages the ranks of the prerequisites, and the extra mission opens only when the
            // average equals exactly 4. For example, ranks 4 and 4 pass, while 4 and 3 average 3.5
            // and fail.
            float medScore = sum / this.mission.PreRequisite.Count;
            Debug.Log("Score ratio: " + medScore);
            return medScore == 4;
        }

        private void SetupAvailable()
        {
            this.progressTxt.text = mission.GetDifficult();
            this.lockedImg.enabled = false;
            // Normal selection is the default. An extra mission whose prerequisites fall short is
            // switched to the message action below.
            this.onSelectedAction = this.AvailableAction;
            // A completed mission shows its badge, and the new-mission label is not shown.
            if (Player.Instance.IsMissionCompleted(this.mission.missionID))
            {
                SetupCompletedMission();
            }
            else if (this.mission.newMission)
            {
                newMissionLabel.SetActive(true);
            }

            if (this.mission.extraMission && !CheckExtraMission())
            {
                this.onSelectedAction = ShowExtraMissionMessage;
            }
        }

        private void SetupCompletedMission()
        {
            int score = Player.Instance.MissionRank(this.mission.missionID);
            // A rank of -1 leaves the badge hidden. Any other rank indexes badgeSprites directly,
            // so the array needs an entry for every rank that can be returned.
            if (score != -1)
            {
                badgeImg.enabled = true;
                badgeImg.sprite = badgeSprites[score];
            }
            // Free flight shows the stored best time; every other type shows a completed label.
            if (mission.type == MissionType.FREEFLIGHT)
            {
                float time = Player.Instance.GetMissionTime(this.mission.missionID);
                string bestTime = Localization.GlobalStr("MAP_BESTIME");
                bestTime = bestTime + " " + Timer.FormatFloatTime(time);
                this.progressTxt.text = bestTime;
            }
            else
            {
                this.progressTxt.text = Localization.GlobalStr("MAP_MISS_COMP");
            }

        }

        private void AvailableAction()
        {            
            base.OnClick();
        }

        private void SetupLocked()
        {
            this.lockedImg.enabled = true;
            this.onSelectedAction = this.LockedAction;
            if (this.minfo.commingSoon)
            {
                this.progressTxt.text = Localization.GlobalStr("MAP_COMING_SOON");
            }
            else
            {
                this.progressTxt.text = Localization.GlobalStr("MAP_MISS_LOCK");
            }
            if (this.mission.newMission)
            {
                newMissionLabel.SetActive(true);
            }

            // This label is written last, so it overrides the coming-soon and locked labels.
            if (this.minfo.freeLocked)
            {
                this.progressTxt.text = Localization.GlobalStr("FREE_AVAIL1");
            }

        }

        private void LockedAction()
        {
            // A click on an unfocused locked item goes to the base handler. Only a click on the
            // focused item plays the denied sound, blinks the lock and, for coming-soon entries,
            // opens a message window.
            if (this.IsFocused)
            {
                AudioHolder.Instance.Denied();
                StartCoroutine("BlinkLock");
                if (this.minfo.commingSoon)
                {
                    string title = Localization.GlobalStr("MAP_COMING_SOON");
                    string txt = Localization.GlobalStr("MAP_MIS_SOON");
                    txt =  string.Format(txt, mission.missionName);
                    WindowMessage.Instance.Show(title, txt, null);
                }
            }
            else
            {
                base.OnClick();
            }
                    
        }

        private void ShowExtraMissionMessage()
        {            
            string txt = Localization.GlobalStr("FREE_EXTRAMSG");
            string title = Localization.GlobalStr("FREE_ULK_MIS");
            WindowMessage.Instance.Show(title, txt, null);
        }

        IEnumerator BlinkLock()
        {
            // Runs three 0.1-second steps of red, white and red, then ends on white, so the blink
            // lasts about 0.3 seconds.
            for (int i = 0; i < 3; i++)
            {
                if (i % 2 == 0)
                {
                    lockedImg.color = Color.red;
                }
                else
                {
                    lockedImg.color = Color.white;
                }
                yield return new WaitForSeconds(0.1f);
            }
            lockedImg.color = Color.white;
        }

    }
}
