/*
 * Declares the DebugName enum inside the UnityEngine namespace; members count up from Default at
 * 0.
 */
namespace UnityEngine
{
    public enum DebugName
    {
        Default,
        BlockStates,
        BlockMover,
        ObjectGenerator,
        ExplodeBomb,
        FieldObjectAnimation,
        MatchSolution,
        MUBoosters,
        IAP,
        LevelTargets,
        Score,
        TargetSelector,
        Sound,
        ChipDestroying,
        CrossBombDestroying,
        CutScene,
        ChipStates,
        DinaLabel,
        Sugar,
        Achievements,
        MapEventAssistant,
        LevelMap,
        FieldAssistant,
        SessionAssistant,
        Analytics,
        MapTutorials,
        SUBooster,
        ControlAssistant,
        Leaderboard,
        Slot,
        /// <summary>
        /// Ladybird is last at value 30, so inserting a member earlier shifts the values of every
        /// later member.
        /// </summary>
        Ladybird,
    }
}
