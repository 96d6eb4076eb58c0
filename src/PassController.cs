/*
 * Tracks progress toward a level's pass goal in static state. ReadyGo must run first to store the
 * goal type and count. CollectBalls, CollectBall and AddScore then subtract matching progress, and
 * PassEvent fires when the remaining count reaches zero or below.
 */
using System;
using UnityEngine;
using Random = System.Random;

public static class PassController
{
    private static PassParam _targetPassParam;

    private static int _currentCountReverse;

    public static Action PassEvent;

    public static void ReadyGo(PassParam pass)
    {
        _targetPassParam = pass;
        _currentCountReverse = pass.count;
    }

    private static void AddCount(int count)
    {
        _currentCountReverse -= count;
        // This fires on every subtraction that leaves the count at or below zero: with a count of
        // 3, two key balls leave 1, and one more leaves 0 and fires.
        if (_currentCountReverse <= 0 && PassEvent != null)
        {
            PassEvent();
        }
    }

    public static void CollectBalls(FixedBall[] balls)
    {
        if (balls == null)
            return;
        var iCountCollect = 0;
        foreach (var ball in balls)
        {
            // Key-coloured common balls or fish balls count, depending on the goal type; other
            // goal types count nothing here, and null entries fail both casts.
            switch (_targetPassParam.type)
            {
                case PassType.HitKeyBall:
                    var keyBall = ball as CommonBall;
                    if (keyBall != null && keyBall.type == BallColor.KEY)
                    {
                        iCountCollect++;
                    }
                    break;

                case PassType.CollectFishBall:
                    var fishBall = ball as FishBall;
                    if (fishBall != null)
                    {
                        iCountCollect++;
                    }
                    break;
            }
        }

        if (iCountCollect > 0)
        {
            AddCount(iCountCollect);
        }
    }

    public static void CollectBall(FixedBall ball)
    {
        FixedBall[] balls = {ball};
        CollectBalls(balls);
    }

    public static void AddScore(int score)
    {
        if (_targetPassParam.type != PassType.CollectScore)
            return;
        AddCount(score);
    }
}
