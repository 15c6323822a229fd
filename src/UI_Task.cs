/*
 * Shows a scrollable list of the achievements in group 1 of AchievementComponent and lets the
 * player claim their coin rewards. On each open it rebuilds the list items from the achievement
 * ids and fills them by index, so list[i] and taskList[i] must stay aligned. CompleteTask finds
 * the achievement by the clicked item's name, plays a coin burst, credits CoinBonus, advances the
 * achievement and redraws that item through TaskFreshen.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

using Restaurant.Game;
using UnityGameFramework.Runtime;
using Restaurant;

public class UI_Task : UI_TaskComponent
{
    private static UI_Task _inst;
    public static UI_Task inst
    {
        get
        {
            return _inst;
        }
    }
    public List<Transform> list; 

    public List<IAchievement> taskList;

    protected override void OnInit(object userData)
    {
        _inst = this;
        base.OnInit(userData);
    }
    protected override void OnOpen(object userData)
    {
        base.OnOpen(userData);
        AchievementComponent acComponent = UnityGameFramework.Runtime.GameEntry.GetComponent<AchievementComponent>();
        // Fetched again on every open, so progress made while the window was closed appears the
        // next time.
        taskList = acComponent.GetAchievementList(1);
        List<string> achi_ids = new List<string>();
        foreach(var task in taskList)
        {
            achi_ids.Add(task.Id);
        }
        // The returned item list replaces the old one, and InitTask indexes it alongside taskList.
        list=list.SetScrollViewData(achi_ids, Content, items);
        InitTask();
    }
    protected override void OnUpdate(float elapseSeconds, float realElapseSeconds)
    {
        base.OnUpdate(elapseSeconds, realElapseSeconds);
    }


    private void InitTask()
    {
        // Resets the scroll position to the top.
        Content.localPosition = new Vector3(Content.localPosition.x, 0, Content.localPosition.z);
        for (int i = 0; i < list.Count; i++)
        {
            list[i].Find("task/icon").GetComponent<UnityEngine.UI.Image>().sprite=UILoadSprite.inst.GetSprite(taskList[i].SpriteId);
            TaskFreshen(list[i].gameObject, taskList[i]);
        }

    }
    //任务完成领取
    public void CompleteTask(GameObject go)
    {
        for (int i = 0; i < taskList.Count; i++)
        {
            // Item names must equal achievement ids for a claim to match; the loop keeps going
            // after a match.
            if (taskList[i].Id == go.name)
            {
                var list = UI_Main.inst.JintiaoUIPools.CreateItem(go.transform.Find("task/get/get1"), UnityEngine.Random.Range(10, 15));
                // Same timing as UI_Shop.CoinAni: each item gets 0.025 plus 0.003 per earlier
                // item, and the value passed on is one step past the last.
                float delay = 0.025f;
                foreach (var item in list)
                {
                    item.GetComponent<Animation_jintiao>().delaytime = delay;
                    delay += 0.003f;
                    item.GetComponent<Animation_jintiao>().Init();
                }
                UI_Main.inst.Delayjintiao(new Coin(taskList[i].CoinBonus.Value), 1 / delay * Time.deltaTime);
                // NextAchi runs after CoinBonus has been read, so the amount credited is that of
                // the current level.
                taskList[i].NextAchi();
                TaskFreshen(go, taskList[i]);
            }
        }
    }

    private void TaskFreshen(GameObject go, IAchievement task)
    {
        go.transform.Find("task/name").GetComponent<UnityEngine.UI.Text>().text = task.Title;
        go.transform.Find("task/desc/Text").GetComponent<UnityEngine.UI.Text>().text = task.Description;
        go.transform.Find("task/Slider").GetComponent<UnityEngine.UI.Slider>().value = task.Progress;
        go.transform.Find("task/Slider/Text").GetComponent<UnityEngine.UI.Text>().text = task.CurrentStateDesc;

        // AchiLevel sets how many stars show and CurrentLevel how many are filled: with 3 and 1,
        // three stars show and only the first is filled.
        int star = task.AchiLevel;
        int index = task.CurrentLevel;
        for (int i = 0; i < go.transform.Find("task/star").childCount; i++)
        {
            UtilsGameObject.SetActive(go.transform.Find("task/star").GetChild(i).gameObject, star >= i + 1);
            go.transform.Find("task/star").GetChild(i).GetComponent<UnityEngine.UI.Image>().sprite = UILoadSprite.inst.GetSprite(index >= i + 1 ? "img_renwu_star" : "img_renwu_star2");
        }

        // State 1 is reached, 2 not yet reached, 3 fetched; the get child at index state-1 is
        // shown, so the children must be ordered reached, pending, fetched.
        int type = task.Fetched ? 3 : task.Reached ? 1 : 2;
        for (int i = 0; i < go.transform.Find("task/get").childCount; i++)
        {
            if (type == 3)
            {
                // Once the reward is fetched, the star at CurrentLevel is drawn filled as well.
                go.transform.Find("task/star").GetChild(index).GetComponent<UnityEngine.UI.Image>().sprite = UILoadSprite.inst.GetSprite("img_renwu_star");
            }
            UtilsGameObject.SetActive(go.transform.Find("task/get").GetChild(i).gameObject, i + 1 == type);
        }

        // Both claim buttons show the same CoinBonus label.
        go.transform.Find("task/get/get1/num").GetComponent<UnityEngine.UI.Text>().text = "X" + task.CoinBonus.ToString();
        go.transform.Find("task/get/get2/num").GetComponent<UnityEngine.UI.Text>().text = "X" + task.CoinBonus.ToString();
    }
    public override void CloseUI()
    {
        UI_Main.inst.OpenDaoyu();
    }
}
