/*
 * Loads one two-task quest, fires trigger actions through QuestController and checks task
 * progress, quest completion and which triggers go to the server as updateUserTask.
 */
using System.Linq;
using App.Controller.Quests;
using App.Data;
using Xunit;

namespace Game.Tests.Rules
{
    // Game events handed to the quests: a quest step's "trigger" action raises one.
    public class TriggerTests : AppDataRules
    {
        /// <summary>
        /// Builds a task entry keyed by tid, starting at cur_value 0; tid doubles as num.
        /// </summary>
        static string Task(int tid, string type, string value, int need)
        {
            return "'" + tid + "': {'task_tid': " + tid + ", 'task_title': '', 'task_description': '', 'task_face': '', 'trigger_type': '" + type + "', 'trigger_value': '" + value
                + "', 'num': " + tid + ", 'cur_value': 0, 'need_value': " + need + ", 'show': 1, 'start_step': 0, 'type': 'action'}";
        }

        [Fact]
        public void ATriggerAdvancesTheMatchingUnfinishedTasksAndTellsTheServer()
        {
            // Task 1 counts learn_skill with value "0" and needs 2; task 2 counts
            // client_mission_win with value "1" and needs 1.
            AppData.UpdateQuestData(Parse("{'4': {'title': '', 'description': '', 'face': '', 'visible': 1, 'quest_tid': 4, 'tasks': {"
                + Task(1, "learn_skill", "0", 2) + ", " + Task(2, "client_mission_win", "1", 1) + "}}}"));
            QuestData quest = AppData.QuestList[0];

            // "0" takes any value; "1" only 1. A finished task takes no more.
            QuestController.InitAction("trigger", "learn_skill:7");
            QuestController.InitAction("trigger", "client_mission_win:2");
            // This brings task 1 to its need of 2; the repeat below finds it finished.
            QuestController.InitAction("trigger", "learn_skill:3");
            QuestController.InitAction("trigger", "learn_skill:3");
            Assert.Equal(2, quest.TaskList[0].CurrValue);
            Assert.Equal(0, quest.TaskList[1].CurrValue);
            Assert.False(quest.IsComplete());

            // Matching value 1 completes task 2, the last one open.
            QuestController.InitAction("trigger", "client_mission_win:1");
            Assert.True(quest.IsComplete());
            // Triggers that advanced nothing, client_mission_win:2 and the repeated learn_skill:3,
            // are not sent.
            Assert.Equal(new[] { "learn_skill 7", "learn_skill 3", "client_mission_win 1" },
                Sent().Select(r => r.Data["trigger_type"] + " " + r.Data["trigger_value"]));
            Assert.All(Sent(), r => Assert.Equal("updateUserTask", r.Destination));
        }
    }
}
