/*
 * Drives the task list. Earning money raises the first task's State; reaching a stage shows its
 * claim button and the main view's red dot; CompleteTask pays coins and moves the task up a level.
 * The first fact also quits and restarts to check that level and progress come back from the save,
 * and the second claims every stage.
 */
using Restaurant;
using Restaurant.Game;
using UnityEngine;
using Xunit;

/// <summary>Job 14: the task list.</summary>
public class TaskTests
{
    [Fact]
    public void CollectedMoneyAdvancesATaskWhoseRewardIsClaimedAndKeptAcrossARestart()
    {
        var game = GameBoot.NewGame();
        GameBoot.RunUntil(() => game.Money.Value > 0);
        game.AddMoney(new Money(1000));
        UI_Main.inst.OpenTask();
        GameBoot.RunUntil(() => UI_Task.inst != null && UI_Task.inst.Available);
        Engine.Run(1f);

        var task = UI_Task.inst.taskList[0];
        // The first task's State tracks the money held, so it equals game.Money after the run.
        Assert.Equal(game.Money.Value, task.State.Value);
        Assert.True(task.Reached);
        Assert.Equal(UI_Task.inst.taskList.Count, UI_Task.inst.list.Count);
        Assert.True(UI_Main.inst.task_msg.activeSelf);
        // Only a reached task shows its claim button; the next one, not yet reached, shows it greyed.
        Assert.True(UI_Task.inst.list[0].Find("task/get/get1").gameObject.activeSelf);
        Assert.False(UI_Task.inst.list[1].Find("task/get/get1").gameObject.activeSelf);
        Assert.True(UI_Task.inst.list[1].Find("task/get/get2").gameObject.activeSelf);

        // The first claim pays 5 coins and raises CurrentLevel to 1; since the next stage is not
        // reached, the dot goes out.
        UI_Task.inst.CompleteTask(UI_Task.inst.list[0].gameObject);
        Engine.Run(2f);
        Assert.Equal(5, game.Coin.Value);
        Assert.Equal(1, task.CurrentLevel);
        Assert.False(task.Reached);
        Assert.False(UI_Main.inst.task_msg.activeSelf);

        double progress = task.State.Value;
        Engine.Quit();
        Engine.Reset();
        GameBoot.Start();
        var restored = GameEntry.Achievement.GetAchievementList(1)[0];
        Assert.Equal(1, restored.CurrentLevel);
        Assert.Equal(progress, restored.State.Value);
    }

    [Fact]
    public void ClaimingTheLastStageEndsTheTaskAndPutsOutTheRedDot()
    {
        var game = GameBoot.NewGame();
        game.AddMoney(new Money(1e8));
        UI_Main.inst.OpenTask();
        GameBoot.RunUntil(() => UI_Task.inst != null && UI_Task.inst.Available);
        var task = UI_Task.inst.taskList[0];

        // With 1e8 money every stage is reached, so AchiLevel claims in a row pay the sum of the
        // stage rewards, 5 + 10 + 15 + 20 + 30 = 80.
        for (int i = 0; i < task.AchiLevel; i++)
        {
            UI_Task.inst.CompleteTask(UI_Task.inst.list[0].gameObject);
        }
        Engine.Run(2f);

        Assert.Equal(5 + 10 + 15 + 20 + 30, game.Coin.Value);
        Assert.True(task.Fetched && task.Reached);
        Assert.False(UI_Main.inst.task_msg.activeSelf);
    }
}
