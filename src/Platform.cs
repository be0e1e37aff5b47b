/*
 * Marks a landing platform with its layer number and whether it ends the level. JumpHere, called
 * with the landing character, updates the character's layer and either finishes the level or plays
 * the question audio once.
 */
using UnityEngine;

public class Platform : MonoBehaviour
{
    [SerializeField]
    private bool bEnd;
    [SerializeField]
    public int curLayer;
    private bool IsFirst = true;
    public void Init(int layer,bool bEnd)
    {
        this.bEnd = bEnd;
        curLayer = layer;
    }
    public bool GetIsEnd()
    {
        return bEnd;
    }

    public void JumpHere(CharacterController2D characterController2D)
    {
        characterController2D.SetLayer(curLayer);
        characterController2D.SetIdel();
        if (bEnd)
        {
            // Saved progress advances only when the finished level is the player's current saved
            // level, so replaying an earlier level does not.
            if (GenrateWindowManager.Instance.CurLevel == PlayerData.Instance.CurLevelID)
            {
                PlayerData.Instance.AddLevel();
            }
            AudioManager.Instance.PlayAudio(262);
            GenrateWindowManager.Instance.EndLevel();
            UIMgr.Instance.OpenUI(UIType.PassReward, OpenUIMsgType.None, new PassRewardPanel.RewardData()
            {
                stars = GenrateWindowManager.Instance.CurStars,
                level= GenrateWindowManager.Instance.CurLevel
            });
        }
        if (!bEnd && IsFirst)
        {
            if (curLayer == 1)
            {
                // On layer 1 the audio waits 2 s.
                Invoke("PlayQuestionAudio", 2);
            }
            else
            {
                PlayQuestionAudio();
            }
            IsFirst = false;

        }
    }
    private void PlayQuestionAudio()
    {
        AudioManager.Instance.PlayAudio(GenrateWindowManager.Instance.GetQuestionAudioID());
    }
}
