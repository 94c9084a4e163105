/*
 * Fills five reward cards from a story result and shows the reward panel only when at least one
 * card reports a non-zero amount.
 */
using StaticClasses;
using UnityEngine;

public class RewardController : MonoBehaviour
{
    [SerializeField]
    private GameObject rewardContent;

    [SerializeField]
    private StoryRewardItem[] rewardCards;

    public bool StartReward(StoryLineResult result)
    {
        bool isHasReward = false;

        // |= is used instead of || so that every card's SetReward runs and each card shows or
        // hides itself even after an earlier card returned true.
        isHasReward |= rewardCards[0].SetReward(result.reward_gold);
        isHasReward |= rewardCards[1].SetReward(result.reward_gems);
        isHasReward |= rewardCards[2].SetReward(result.reward_exp);
        isHasReward |= rewardCards[3].SetReward(result.is_reward_item);
        isHasReward |= rewardCards[4].SetReward(result.reward_magic_dust);

        rewardContent.SetActive(isHasReward);
        
        return isHasReward;
    }

    public void StopReward()
    {
        rewardContent.SetActive(false);
    }
}
