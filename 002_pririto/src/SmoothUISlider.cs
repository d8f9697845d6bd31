/*
 * Animates an NGUI UISlider toward a new value with GoKit tweens instead of jumping there. Setting
 * sliderValue, directly or via SetSliderValue, starts the move; the tweens drive sliderTween by
 * name, and each update copies it onto the slider. An optional count of fill-ups first runs the
 * bar to 1 that many times, resetting it to 0 and notifying a callback object after each lap,
 * before tweening to the target. previousSliderValue remembers where the last move ended, so a
 * decrease can snap instead of tween.
 */
using UnityEngine;

[RequireComponent (typeof (UISlider))]
public class SmoothUISlider : MonoBehaviour {
  float mSliderValue = 0;
  public float previousSliderValue = 0;
  float mSliderTween = 0;
  UISlider _slider;
  [SerializeField]
  float sliderTime = 2.0f;
  [SerializeField]
  float minimumTime = 1.0f;

  [SerializeField]
  GoEaseType easeType;

  public float sliderValue {
      get { return mSliderValue; }
      // Every assignment triggers StartSlider, even when the value is unchanged.
      set {
          mSliderValue = value;
          StartSlider();
      }      
  }

  /// <summary>
  /// The tweens address this property by the name "sliderTween", so it must stay public with a
  /// setter.
  /// </summary>
  public float sliderTween {
      get { return mSliderTween; }
      set {
        mSliderTween = value;
      }      
  }

  UISlider slider {
    get {
      if (null == _slider) {
        _slider = GetComponent<UISlider>();
      }
      return _slider;
    }
  }

  [SerializeField]
  SliderParticleEffect sliderParticleEffect;

  [SerializeField]
  bool debug = false;

  [SerializeField]
  bool test = false;

  float testValue = 0.5f;

  int maxUpTimes = 0;
  GameObject sendMaxUpCallBackTo = null;

  public void SetSliderValue(float toValue, int maxUpTimes = 0, GameObject sendMaxUpCallBackTo = null) {
    this.maxUpTimes = maxUpTimes;
    // A null callback keeps the earlier target instead of clearing it.
    if (sendMaxUpCallBackTo != null) {
      this.sendMaxUpCallBackTo = sendMaxUpCallBackTo;
    }
    this.sliderValue = toValue;
  }

  /// <summary>
  /// An inactive object cannot run tweens, so it jumps straight to the value.
  /// </summary>
  void StartSlider() {
    if(!this.gameObject.activeInHierarchy) {
      SetSlider(mSliderValue);
    } else if (mSliderValue > previousSliderValue || maxUpTimes > 0) {
      StartTweeningSlider(mSliderValue);
    } else if (mSliderValue <= previousSliderValue || maxUpTimes == 0) {
      SetSlider(mSliderValue);
    }
  }

  GoTweenChain chain = null;
  void StartTweeningSlider(float toValue) {
    float time = sliderTime;
    // The first fill-up lasts the target's distance from 1 times sliderTime, at least minimumTime:
    // target 0.3 with sliderTime 2 gives 1.4 seconds.
    time = Mathf.Max(Mathf.Abs(1-sliderValue) * sliderTime, minimumTime);
    // A running chain is destroyed, so two chains never drive sliderTween at once.
    if (chain != null) {
      chain.destroy();
    }
    chain = new GoTweenChain();

    GoTweenConfig fillSliderConfig =
      new GoTweenConfig()
        .floatProp("sliderTween", 1, /*useLocalProperty*/ false)
        .setEaseType(easeType)
        .onBegin(sliderBegin => {
            this.sliderParticleEffect.StartEffect();
          })
        .onUpdate(sliderUpdate => {
            this.UpdateTweeningSlider();
          })
      .onComplete(complete => {
          this.OnMaxUpReached();
        });

    // set the fill-up tweens
    for (int i = 0; i < maxUpTimes; ++i) {
      GoTween tween = new GoTween(this, time, fillSliderConfig);
      time = sliderTime;
      chain.append(tween);
    }

    // set the last tween
    time = Mathf.Max(Mathf.Abs(toValue - previousSliderValue) * sliderTime, minimumTime);
    GoTweenConfig tweenSliderConfig =
      new GoTweenConfig()
        .floatProp("sliderTween", toValue, /*useLocalProperty*/ false)
        .setEaseType(easeType)
        .onBegin(sliderBegin => {
            this.sliderParticleEffect.StartEffect();
          })
        .onUpdate(sliderUpdate => {
            this.UpdateTweeningSlider();
          });
    GoTween moveToTween = new GoTween(this, time, tweenSliderConfig);

    chain.append(moveToTween);
    chain.setOnCompleteHandler(complete => {
        this.OnTweenComplete();
      });
    chain.autoRemoveOnComplete = true;
    chain.play();
    // The fill-up count is consumed here, so the next change has none unless SetSliderValue sets
    // it again.
    maxUpTimes = 0;
  }

  void OnDisable() {
    // Tweens stop with the object; nothing here snaps the slider to its target.
    Go.killAllTweensWithTarget(this);
    if (chain != null) {
      chain.destroy();
    }
  }

  void UpdateTweeningSlider() {
      // The shown value never drops below 0.01, even when sliderTween is 0.
      slider.sliderValue = Mathf.Max(mSliderTween, 0.01f);
  }

  /// <summary>
  /// Snapping also stops the particle effect and aligns sliderTween and previousSliderValue, so the
  /// next move starts from here.
  /// </summary>
  void SetSlider(float val) {
    slider.sliderValue = Mathf.Max(val, 0.01f);
    sliderParticleEffect.StopEffect();
    this.mSliderTween = val;
    this.previousSliderValue = val;
  }

  void OnTweenComplete() {
    if (this.gameObject == null) {
      //This is here because if the game is loading when this fires
      //this object can be destroyed already so we don't want to run
      //anything else on this script.
      return;
    }
    // The end of the final leg snaps to the stored target, which also records it as
    // previousSliderValue.
    SetSlider(mSliderValue);
    // The message goes only to another object that is active, never to this slider's own object.
    if (sendMaxUpCallBackTo != null && sendMaxUpCallBackTo != this.gameObject && sendMaxUpCallBackTo.activeInHierarchy) {
      sendMaxUpCallBackTo.SendMessage("OnProgressTweenComplete");
    }
  }


  /// <summary>
  /// Runs at the end of each fill-up lap: it notifies the target, stops the effect and zeroes the
  /// bar state, so the next lap tweens up from 0.
  /// </summary>
  void OnMaxUpReached() {
    if (sendMaxUpCallBackTo != null && sendMaxUpCallBackTo != this.gameObject && sendMaxUpCallBackTo.activeInHierarchy) {
      sendMaxUpCallBackTo.SendMessage("OnMaxUpReached");
    }
    sliderParticleEffect.StopEffect();
    this.mSliderTween = 0;
    this.sliderTween = 0;
    this.previousSliderValue = 0;
  }

}
