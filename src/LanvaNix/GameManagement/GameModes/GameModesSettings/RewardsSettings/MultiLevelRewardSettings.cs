/*
 * A reward table with one outcome set per level, chosen by matchType. For example, matchType 2
 * with result 1 returns the victory reward of the third entry.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace LanvaNix.GameManagement.GameModes.GameModesSettings.RewardsSettings
{
	[CreateAssetMenu(fileName = "playoffRewardSettings", menuName = "LanvaNix/Game Management/Game Modes settings/Rewards settings/Playoff Reward Settings")]
	public class MultiLevelRewardSettings : IGameModeRewardSettings
	{
		/// <summary>
		/// Keeps data saved under the field's former name.
		/// </summary>
		[SerializeField]
		[FormerlySerializedAs("m_rewardsByPlayoffLevel")]
		private MatchResultRewards[] m_rewardsByLevel = default;

		public override MoneyData GetMatchRewardsData(int matchResult, int matchType = 0)
		{
			// Any result code other than -1, 0 or 1 falls back to the defeat reward. matchType
			// must be a valid index into the levels array.
			switch (matchResult)
			{
				case -1:
					return m_rewardsByLevel[matchType].DefeatRewards;
				case 0:
					return m_rewardsByLevel[matchType].DrawRewards;
				case 1:
					return m_rewardsByLevel[matchType].VictoryRewards;
			}

			return m_rewardsByLevel[matchType].DefeatRewards;
		}

		public override MoneyData GetLastVictoryReward()
		{
			// The last level's victory reward is treated as the final reward.
			return m_rewardsByLevel[m_rewardsByLevel.Length - 1].VictoryRewards;
		}
	}
}
