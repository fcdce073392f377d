/*
 * Builds Team and Fighter objects without running their constructors and sets a few private fields
 * by reflection, so AllFighterUsed is checked on a hand-made team of three slots.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using App.Controller.Characters;
using App.View.Combat;
using Xunit;

namespace Game.Tests.Rules
{
    public class TeamTests
    {
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        static Fighter Slot(CharacterData character, bool usedStep)
        {
            // No constructor runs, so every field except _character and _useStep keeps its default
            // value.
            Fighter fighter = (Fighter)RuntimeHelpers.GetUninitializedObject(typeof(Fighter));
            typeof(Fighter).GetField("_character", Private).SetValue(fighter, character);
            typeof(Fighter).GetField("_useStep", Private).SetValue(fighter, usedStep);
            return fighter;
        }

        // A team of one robot has two empty slots; the user's turn ends once that robot has acted.
        [Fact]
        public void AllFighterUsedSkipsEmptySlots()
        {
            CharacterData robot = new CharacterData();
            robot.SetHealth(10);
            Team team = (Team)RuntimeHelpers.GetUninitializedObject(typeof(Team));
            // Slots with a null character stand for the two empty places.
            List<Fighter> fighters = new List<Fighter> { Slot(robot, false), Slot(null, false), Slot(null, false) };
            typeof(Team).GetField("_fighters", Private).SetValue(team, fighters);

            Assert.False(team.AllFighterUsed());
            // The team holds this same list object, so a slot marked as used is seen without
            // setting the field again.
            fighters[0] = Slot(robot, true);
            Assert.True(team.AllFighterUsed());
        }
    }
}
