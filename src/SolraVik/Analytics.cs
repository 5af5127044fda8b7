/*
 * Fans each analytics call out to a list of platform back ends chosen by inspector flags.
 * Initialize must run first: it appends the scooper logger, Unity analytics and console output, in
 * that order. Until it runs, every event method loops over an empty list and does nothing. The
 * choice events add the current scene name from GameControl, so callers pass only position, nodes
 * and text.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SolraVik
{
    public class Analytics : MonoBehaviour
    {
        // Reference to the logger object for re-usability between platforms
        public LoggerStartup logger;

        // Platform specific
        public bool useUnityAnalytics;

        // Utility based platforms
        public bool useConsoleOutput;

        // Special stuff
        public bool preventAnalyticsFromUnityEditor = true;
        public bool useScooperLogger = true;

        /// <summary>
        /// Initialize appends without clearing, so calling it twice registers each platform twice
        /// and every event is then sent twice.
        /// </summary>
        private List<AnalyticsBase> platforms = new List<AnalyticsBase>();

        public void Initialize()
        {
            if (useScooperLogger){
            	AnalyticsScooperLogger platformScooperLogger = new AnalyticsScooperLogger();
            	// The logger reference is handed over before the platform joins the list, so the
            	// scooper back end has it from its first event.
            	platformScooperLogger.logger = logger;
            	platforms.Add(platformScooperLogger);
            }

            if (useUnityAnalytics)
                platforms.Add(new AnalyticsUnity());

            if (useConsoleOutput)
                platforms.Add(new AnalyticsConsole());

            foreach (var platform in platforms)
            {
                // Logs each platform's ToString, which is its type name unless a back end
                // overrides it.
                Debug.Log("[Analytics] Platform activated: " + platform);
            }
        }

        public void BeginSession()
        {
            foreach (var platform in platforms)
            {
                platform.BeginSession();
            }
        }

        public void EndSession()
        {
            foreach (var platform in platforms)
            {
                platform.EndSession();
            }
        }

        public void BeginRun()
        {
            foreach (var platform in platforms)
            {
                platform.BeginRun();
            }
        }

        public void EndRun()
        {
            foreach (var platform in platforms)
            {
                platform.EndRun();
            }
        }

        public void ChoiceHoverStart(int choicePosition, int choiceNode, int atNode, string text)
        {
            foreach (var platform in platforms)
            {
                // The scene name is read at dispatch time, so GameControl.instance must exist when
                // a choice event fires.
                platform.ChoiceHoverStart(GameControl.instance.sceneName, choicePosition, choiceNode, atNode, text);
            }
        }

        public void ChoiceHoverEnd(int choicePosition, int choiceNode, int atNode, string text)
        {
            foreach (var platform in platforms)
            {
                platform.ChoiceHoverEnd(GameControl.instance.sceneName, choicePosition, choiceNode, atNode, text);
            }
        }

        public void ChoiceSelect(int choicePosition, int choiceNode, int atNode, string text)
        {
            foreach (var platform in platforms)
            {
                platform.ChoiceSelect(GameControl.instance.sceneName, choicePosition, choiceNode, atNode, text);
            }
        }

        public void ChoiceConfirm(int choicePosition, int choiceNode, int atNode, string text)
        {

            // Platforms receive each event in the order Initialize registered them.
            foreach (var platform in platforms)
            {
                platform.ChoiceConfirm(GameControl.instance.sceneName, choicePosition, choiceNode, atNode, text);
            }
        }
    }
}
