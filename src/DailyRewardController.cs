/*
 * Declares only an enum of the four states a daily bonus field can take.
 */
using UnityEngine;

public class DailyRewardController : MonoBehaviour {

    public enum DailyBonusFieldState { CurrentState, CompletedState, SkippedState, OtherState }
}
