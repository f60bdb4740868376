/*
 * A reward table with a single outcome set used for every match.
 */
using UnityEngine;

namespace LanvaNix.GameManagement.GameModes.GameModesSettings.RewardsSettings
{
	[CreateAssetMenu(fileName = "simpleRewardSettings", menuName = "LanvaNix/Game Management/Game Modes settings/Rewards settings/Simple rewards Settings")]
	public class SimpleRewardSettings : IGameModeRewardSettings
	{
		[SerializeField] private MatchResultRewards m_rewards = default;

		/// <summary>
		/// matchType is ignored, and unknown result codes fall back to the defeat reward.
		/// </summary>
		public override MoneyData GetMatchRewardsData(int matchResult, int matchType = 0)
		{
			switch (matchResult)
			{
				case -1:
					return m_rewards.DefeatRewards;
				case 0:
					return m_rewards.DrawRewards;
				case 1:
					return m_rewards.VictoryRewards;
			}

			return m_rewards.DefeatRewards;
		}

		public override MoneyData GetLastVictoryReward()
		{
			return m_rewards.VictoryRewards;
		}
	}
}
