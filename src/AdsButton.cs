/*
 * Drives a button that grants moneyForAd coins after a rewarded ad and then locks itself for
 * adTimer minutes. The time of the last reward is kept in PlayerPrefs "adsTime" as
 * DateTime.ToBinary text. SetDate and CountTimeLeft compare that time with the current time to
 * choose between the ready state and a countdown. The Countdown coroutine ticks secToEnd once per
 * real second and calls SetDate, which switches the button back to ready when enough time has
 * passed. While the button is ready, TextRoller swaps the two labels every five seconds using
 * DOTween moves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GalleNo;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AdsButton : MonoBehaviour
{
    DateTime currentDate;
    /// <summary>
    /// Seconds left before another ad may be watched; Countdown reads it, and it is recomputed from
    /// the stored time on enable, focus and resume.
    /// </summary>
    int secToEnd;
    IEnumerator countdown;
    bool canWatchAd;
     
    public Text watchAdAndTimerLabel;
    public Text amountLabel;
    public GameObject exclamationMark;
    bool isRolling;
    public Sprite watchAdTVIcon;
    public Sprite watchAdTimerIcon;

    /// <summary>
    /// Local Y at which the visible label rests; outgoing labels move to -200 and are then parked
    /// at 200 above the button.
    /// </summary>
    public float midTransformPosRoller = -5;
    public int moneyForAd = 100;
    public int adTimer = 30;
    private void Awake()
    {
        countdown = Countdown();
        // secToEnd is still 0 here, so the label first reads "00:00" until OnEnable recomputes it.
        watchAdAndTimerLabel.text = SetTimer(secToEnd);
        SetIcon();
        SetAmountTranslatedString();
    }

    public void SetAmountTranslatedString()
    {
        string amountGivenForAd = BMLanguagePack.GetTranslatedString("TID_MOREGAMES_AD_FORFREEMONEY", BMG_MoreGames.moreGamesDictionaryOfflineName);
        string amount = moneyForAd.ToString();
        string amountTranslated = string.Format(amountGivenForAd, amount);
        amountLabel.text = amountTranslated;
    }

    void SetIcon()
    {
        if (canWatchAd)
        {
            GetComponent<Button>().interactable = true;
            exclamationMark.SetActive(true);
            this.GetComponent<Image>().sprite = watchAdTVIcon;
        }
        else
        {
            GetComponent<Button>().interactable = false;
            exclamationMark.SetActive(false);
            this.GetComponent<Image>().sprite = watchAdTimerIcon;
        }
    }
    private void OnEnable()
    {
        // Recompute the remaining time from the clock before SetDate, which may switch straight to
        // the ready state.
        secToEnd = CountTimeLeft();
        SetDate();
        if (countdown != null)
        {
            // Stopping before starting keeps the shared enumerator from running twice after
            // repeated enables.
            StopCoroutine(countdown);
            StartCoroutine(countdown);
        }
        if (canWatchAd)
        {
            StartRolling();
        }
    }

    public void StartRolling()
    {
        // Cancelling first stops repeated calls from stacking several repeating invokes; the first
        // swap comes after 5 s and then every 5 s.
        CancelInvoke("TextRoller");
        InvokeRepeating("TextRoller", 5, 5);
          
    }
    public void TextRoller()
    {
        // The label with the higher or equal Y is the one parked above, so it moves in; for
        // example, amount at 200 and timer at -5 means amount slides to -5 while the timer drops
        // to -200.
        if (amountLabel.transform.position.y >= watchAdAndTimerLabel.transform.position.y)
        {
            RollText(amountLabel.transform, watchAdAndTimerLabel.transform);
        }
        else
        {
            RollText(watchAdAndTimerLabel.transform, amountLabel.transform);
        }
    }

    void RollText(Transform newMidTransform, Transform oldMidTransform)
    {
        newMidTransform.DOLocalMoveY(midTransformPosRoller, 0.5f);
        oldMidTransform.DOLocalMoveY(-200, 0.5f).OnComplete(delegate ()
        {
            SetTopPosition(oldMidTransform);
        });
    }

    /// <summary>
    /// Parks a label at local Y 200 so that the next roll brings it in from the top.
    /// </summary>
    void SetTopPosition(Transform transform)
    {
        Vector3 pos = transform.localPosition;
        pos.y = 200;
        transform.localPosition = pos;
    }

    void SetDate()
    {
        currentDate = DateTime.Now;
        // A missing or empty "adsTime" becomes 0, which maps to one day ago, so a first run is
        // ready whenever adTimer is 1440 or less.
        string lastString = (PlayerPrefs.GetString("adsTime") == string.Empty) ? "0" : PlayerPrefs.GetString("adsTime");
        long lastTimeLong = Convert.ToInt64(lastString);
        DateTime lastTime = (lastTimeLong == 0) ? DateTime.Now.AddDays(-1) : DateTime.FromBinary(lastTimeLong);
        TimeSpan timeDiff = currentDate.Subtract(lastTime);

        // Example: with adTimer 30 and the last reward 12 minutes ago, the else branch runs and
        // 1800 - 720 = 1080 seconds remain.
        if (timeDiff.TotalMinutes >= adTimer)
        {
            amountLabel.gameObject.SetActive(true);
            if (PlayerPrefs.GetInt("noads") == 0)
            {
                watchAdAndTimerLabel.text = BMLanguagePack.GetTranslatedString("TID_MOREGAMES_AD_GETMONEYAD", BMG_MoreGames.moreGamesDictionaryOfflineName);
                          
            }
            else
            {
                watchAdAndTimerLabel.text = BMLanguagePack.GetTranslatedString("TID_MOREGAMES_AD_GETMONEYNOAD", BMG_MoreGames.moreGamesDictionaryOfflineName);
            }
            canWatchAd = true;
            SetIcon();
            StartRolling();
        }
        else
        {
            // This overwrites the decremented counter with the clock-based value on each tick, so
            // the countdown cannot drift from the stored time.
            int timeLeftInSeconds = (adTimer * 60) - (int)timeDiff.TotalSeconds;
            float minutesLeft = Mathf.Floor(timeLeftInSeconds / 60);
            float secondsLeft = Mathf.RoundToInt(timeLeftInSeconds % 60);
            secToEnd = timeLeftInSeconds;
        }
    }

    IEnumerator Countdown()
    {
        // Each pass decrements, shows the value, waits one real second (unaffected by timeScale),
        // then resyncs through SetDate; the loop ends when secToEnd reaches 0.
        while (secToEnd > 0)
        {
            secToEnd--;
            watchAdAndTimerLabel.text = SetTimer(secToEnd);
            yield return new WaitForSecondsRealtime(1);
            SetDate();
        }
    }

    public int CountTimeLeft()
    {
        currentDate = DateTime.Now;
        string lastString = (PlayerPrefs.GetString("adsTime") == string.Empty) ? "0" : PlayerPrefs.GetString("adsTime");
        long lastTimeLong = Convert.ToInt64(lastString);
        DateTime lastTime = (lastTimeLong == 0) ? DateTime.Now.AddDays(-1) : DateTime.FromBinary(lastTimeLong);
        TimeSpan timeDiff = currentDate.Subtract(lastTime);

        // Negative once the lock has passed; for example, 40 minutes elapsed with adTimer 30 gives
        // 1800 - 2400 = -600.
        return (adTimer * 60) - (int)timeDiff.TotalSeconds;
    }

    string SetTimer(int sec)
    {
        // sec / 60 is integer division, so 1080 gives "18:00" and 75 gives "01:15".
        float minutesLeft = Mathf.Floor(sec / 60);
        float secondsLeft = Mathf.RoundToInt(sec % 60);
        return string.Format("{0}:{1}", minutesLeft.ToString("00"), secondsLeft.ToString("00"));
    }

    public void AddMoney()
    {
        AddPoints(moneyForAd);
    }

    void AddPoints(int value)
    {
        UserCareer.Instance.AddMoney(value);
        SavePoints();
    }

    void SavePoints()
    {
        UserCareer.Instance.Save();
    }
    
    public void MoneyForAdvert()
    {
        // Nothing happens while locked. With ads on, the reward and the lock wait for AdsManager's
        // completion callback; with "noads" set, both happen at once.
        if (canWatchAd)
        {
            AnalyticsManager.Instance.ShowAdCustomEvent();
            if (PlayerPrefs.GetInt("noads") == 0)
            {
                AdsManager.Instance.CompletionHandler = () =>
                {
                    AddMoney();
                    TimerStart();
                };
                AdsManager.Instance.ShowRewardedAd();
            }
            else
            {
                AddMoney();
                TimerStart();
            }
        }
    }

    void TimerStart()
    {
        canWatchAd = false;

        amountLabel.gameObject.SetActive(false);
        // Stored as binary ticks text so that the lock survives app restarts.
        PlayerPrefs.SetString("adsTime", DateTime.Now.ToBinary().ToString());
        SetIcon();
        if (countdown != null)
        {
            // A fresh enumerator is needed so the countdown starts over instead of resuming the
            // old one.
            countdown = Countdown();
        }
        // Full lock length; for example, adTimer 30 gives 1800 seconds.
        secToEnd = 60 * adTimer;
        StartCoroutine(countdown);
        // With no arguments this cancels every Invoke on this behaviour, which stops the
        // TextRoller swaps.
        CancelInvoke();
        SetTimerState();

    }
    public void SetTimerState()
    {
        // Brings the timer label to the rest position and sends the amount label out, then parks
        // it above.
        watchAdAndTimerLabel.transform.DOLocalMoveY(midTransformPosRoller, 0.5f);
        amountLabel.transform.DOLocalMoveY(-200, 0.5f).OnComplete(delegate ()
        {
            SetTopPosition(amountLabel.transform);
        });
    }

    void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            // Resyncs with the clock on return, because the coroutine does not tick while the app
            // is in the background.
            secToEnd = CountTimeLeft();
        }
    }
    void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            secToEnd = CountTimeLeft();
        }
    }
}
