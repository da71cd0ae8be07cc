// Stand-in for the game's camera, view, sound, effects, resources and run sequences: plain
// stand-ins with no picture or sound, so that the mods' code around them runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace DiskCardGame
{
    public enum View { Default, Board }
    public enum ViewLockState { Locked, Unlocked }
    public enum MixerGroup { None }

    public class ViewController
    {
        public ViewLockState LockState { get; set; } = ViewLockState.Unlocked;
    }

    public class ViewManager : Singleton<ViewManager>
    {
        public View CurrentView { get; private set; }
        public ViewController Controller { get; } = new ViewController();

        /// <summary>
        /// The view is switched at once whatever immediate says; in the game a switch that is not
        /// immediate moves the camera there over time.
        /// </summary>
        public void SwitchToView(View view, bool immediate = false, bool lockAfter = false)
        {
            CurrentView = view;
            if (lockAfter) Controller.LockState = ViewLockState.Locked;
        }
    }

    public static class SceneLoader
    {
        public static string ActiveSceneName { get; set; } = "Part1_Cabin";
    }

    public static class ResourceBank
    {
        /// <summary>No game resources are shipped with the stand-in.</summary>
        public static T Get<T>(string pathName) where T : UnityEngine.Object => null;
    }

    public class ScreenGlitchEffect
    {
        public void SetIntensity(float intensity, float duration) { }
    }

    public class ScreenEffects
    {
        public T GetEffect<T>() where T : new() => new T();
    }

    public class UIManager : Singleton<UIManager>
    {
        public ScreenEffects Effects { get; } = new ScreenEffects();
    }

    public class CameraEffects : Singleton<CameraEffects>
    {
        public void Shake(float intensity, float duration) { }
    }

    public class AudioController : Singleton<AudioController>
    {
        public void PlaySound2D(string soundId, MixerGroup group) { }
    }

    public class GameColors : Singleton<GameColors>
    {
        public Color glowRed = new Color(1f, 0f, 0f);
    }

    public static class ChallengeActivationUI
    {
        /// <summary>The challenges whose activation banner has been shown.</summary>
        public static List<AscensionChallenge> Shown { get; } = new List<AscensionChallenge>();
        public static void TryShowActivation(AscensionChallenge challenge) => Shown.Add(challenge);
    }

    public class RunIntroSequencer : MonoBehaviour
    {
        public bool introPlayed;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void TryModifyStarterCards() { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerator RunIntroSequence()
        {
            introPlayed = true;
            yield break;
        }
    }

    public class Part1BossOpponent
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool HasGrizzlyGlitchPhase(int phaseIndex)
            => AscensionSaveData.Data != null && AscensionSaveData.Data.ChallengeIsActive(AscensionChallenge.GrizzlyMode);
    }

    public class Tutorial4BattleSequencer : MonoBehaviour
    {
        /// <summary>The game's own glitch: a Grizzly in each empty opposing slot.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerator BearGlitchSequence()
        {
            CardInfo grizzly = CardLoader.GetCardByName("Grizzly");
            if (grizzly == null) yield break;
            foreach (CardSlot slot in Singleton<BoardManager>.Instance.OpponentSlotsCopy)
                if (slot.Card == null) yield return Singleton<BoardManager>.Instance.CreateCardInSlot(grizzly, slot, 0f);
        }
    }
}

namespace Pixelplacement
{
    public static class Tween
    {
        public enum LoopType { None }
        public static AnimationCurve EaseIn { get; } = new AnimationCurve();

        public static void LocalScale(Transform target, Vector3 endValue, float duration, float delay, AnimationCurve easeCurve = null,
            LoopType loop = LoopType.None, Action startCallback = null, Action completeCallback = null, bool obeyTimescale = true)
        {
            startCallback?.Invoke();
            // Sets the end scale at once and calls both callbacks before returning, ignoring the
            // duration, delay, easing curve and loop type; Pixelplacement's Tween animates the
            // scale over the duration after the delay.
            target.localScale = endValue;
            completeCallback?.Invoke();
        }
    }
}
