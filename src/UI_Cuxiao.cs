/*
 * Shows a promotion's remaining time as text and as two sliders: the front one at remaining/max,
 * and the back one offset by one add-step. A completed reward video adds time through ShopGame,
 * then animates the front bar to its new target and, after a short pause, the back bar. IsPlaying
 * and CanClose block closing, further videos and OnUpdate's slider writes until the animation
 * ends.
 */
using UnityEngine;
using System.Collections;
using Restaurant.Game;
using static Restaurant.Constant;

/// <summary>
/// 促销
/// </summary>
public class UI_Cuxiao : UI_CuxiaoComponent
{
    private static UI_Cuxiao _inst;
    public static UI_Cuxiao inst
	{
        get { return _inst; }
	}

    //界面传参
    public UICuxiaoDto dataDto;

	public bool CanClose = false;//是否可关闭
	public bool IsPlaying = false;//是否在进度条动画中
	public float _maxTime = 0f;//时间条显示最大值
	public float _offTime = 0f;//时间条显示偏移值
	private float seondTime = 0f;//秒级时间

	protected override void OnInit(object userData)
	{
		_inst = this;
		base.OnInit(userData);
		// TimeSpan ticks stored as floats, so slider values are tick ratios.
		_maxTime = GameConfig.PromotionTimeMax.Ticks;
		_offTime = GameConfig.PromotionTimeAddStep.Ticks;
    }
    protected override void OnOpen(object userData)
    {
        base.OnOpen(userData);
        dataDto = (UICuxiaoDto) userData;
        
		CuxiaoTime.text = dataDto._game.PromotionLeftTime.TimeFormat(true);
		IsPlaying = false;
		CanClose = true;
    }
    protected override void OnUpdate(float elapseSeconds, float realElapseSeconds)
    {
        base.OnUpdate(elapseSeconds, realElapseSeconds);
		
		CuxiaoTime.text = dataDto._game.PromotionLeftTime.TimeFormat(true);
		//时间条
		if (!IsPlaying)
		{
			seondTime = dataDto._game.PromotionLeftTime.Ticks;
			// Negative remaining time clamps to 0. With a max of 100, a step of 20 and 40 left,
			// the bars read 0.4 and 0.6.
			TimeProgress.value = ((seondTime > 0 ? seondTime : 0) / _maxTime);
			TimeProgress2.value = ((seondTime > 0 ? seondTime : 0) + _offTime) / _maxTime;
		}
	}
    #region 点击功能
	/// <summary>
	/// 看广告加时间
	/// </summary>
	public void CuxiaoVideo()
    {
		//可关闭且不再动画中
		if (CanClose && !IsPlaying)
		{
			GameEntry.Advertisement.PlayRewardVideo(OnCuxiaoVideoCallback);
		}
	}

	/// <summary>
	/// 看视频加时间回调
	/// </summary>
	/// <param name="complete">是否成功</param>
	private void OnCuxiaoVideoCallback(bool complete)
    {
		if (complete)
		{
			//成功
			OnCuxiaoVideoSuccess();
		}
	}

	/// <summary>
	/// 看视频加时间成功
	/// </summary>
    private void OnCuxiaoVideoSuccess()
	{
		IsPlaying = true;
		CanClose = false;

		dataDto._game.AddPromotionTime();
		// The remaining time is read after AddPromotionTime, so the animation targets the extended
		// value.
		StartCoroutine(YellowMove(dataDto._game.PromotionLeftTime.Ticks));
	}

	/// <summary>
	/// 黄色进度条移动
	/// </summary>
	/// <param name="_time"></param>
	/// <returns></returns>
	private IEnumerator YellowMove(float _time)
	{
		float progress = _time / _maxTime;
		progress = progress > 1 ? 1 : progress;
		// Steps by 0.1 × deltaTime per fixed update until it reaches the capped target; if the
		// target is already below the value, the loop is skipped and the value snaps down to it.
		while (TimeProgress.value < progress)
		{
			TimeProgress.value += Time.deltaTime * 0.1f;
			yield return new WaitForFixedUpdate();
		}
		TimeProgress.value = progress;

		yield return new WaitForSeconds(0.25f);

		StartCoroutine(GrayMove(_time));
	}
	/// <summary>
	/// 灰色进度条移动
	/// </summary>
	/// <param name="_time"></param>
	/// <returns></returns>
	private IEnumerator GrayMove(float _time)
	{
		float progress = (_time + _offTime) / _maxTime;
		progress = progress > 1 ? 1 : progress;
		while (TimeProgress2.value < progress)
		{
			TimeProgress2.value += Time.deltaTime * 0.1f;
			yield return new WaitForFixedUpdate();
		}
		TimeProgress2.value = progress;
		// Closing and further videos are unlocked only after both bars finish.
		IsPlaying = false;
		inst.CanClose = true;
	}

	public override void CloseUI()
	{
		// Close requests are ignored while the bars are animating.
		if (!IsPlaying && CanClose)
		{
			UI_Main.inst.HideIcon(true);
			GameEntry.UI.CloseUIForm(UIForm);
		}
	}
    #endregion

    #region 数据结构
    /// <summary>
    /// 促销界面数据
    /// </summary>
    public struct UICuxiaoDto
    {
		public ShopGame _game;
    }
	#endregion
}
