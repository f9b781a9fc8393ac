/*
 * Changes a window's UI Automation id as its viewport height changes, stepping through an ordered
 * list of StateTransition entries. Create checks its inputs, sets the initial id and returns null
 * rather than throwing. OnViewportHeightChanged compares each new height with the previous one,
 * applies the current step's id when its Condition holds and moves to the next step. After the
 * last step it stops, or starts over at the first step if that step sets the reset flag.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Automation;
using WelraVik.Utils;
using NLog;

namespace WelraVik.View
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Automation;

    public class StateTransition
    {
        /// <summary>
        /// Called with the new height first and the previous height second.
        /// </summary>
        public Func<double, double, bool> Condition { get; set; }
        public string AutomationId { get; set; }
        public bool ResetAfterLastTransition { get; set; }
    }

    public class WindowStateTracker
    {
        private static readonly NLog.Logger Logger = LogHelper.GetLogger("WindowStateTracker");

        private double _lastViewportHeight = 0;
        private int _currentTransitionIndex;

        private readonly Window _window;
        private readonly IReadOnlyList<StateTransition> _transitions;

        private WindowStateTracker(Window window, IReadOnlyList<StateTransition> transitions)
        {
            _window = window;
            _transitions = transitions;
            _currentTransitionIndex = 0;
        }

        public static WindowStateTracker Create(
            Window window,
            string initialAutomationId,
            IReadOnlyList<StateTransition> transitions)
        {
            try
            {
                if (window == null || string.IsNullOrEmpty(initialAutomationId) || transitions == null)
                {
                    Logger.Warn("Invalid parameters, skipping automation ID setup");
                    return null;
                }

                var tracker = new WindowStateTracker(window, transitions);
                AutomationProperties.SetAutomationId(window, initialAutomationId);
                return tracker;
            }
            catch (Exception ex)
            {
                Logger.Warn(ex, "Failed to initialize WindowStateTracker");
                return null;
            }
        }

        public void OnViewportHeightChanged(double newHeight)
        {
            try
            {
                // The first call only records a height, because the previous height starts at
                // zero; once all steps are used, nothing fires unless the index was reset.
                if (_lastViewportHeight > 0 && _currentTransitionIndex < _transitions.Count)
                {
                    var transition = _transitions[_currentTransitionIndex];
                    // A missing Condition or id, or a false Condition, leaves the index unchanged,
                    // so the same step is tested on the next change.
                    if (transition?.Condition != null && transition.Condition(newHeight, _lastViewportHeight))
                    {
                        if (!string.IsNullOrEmpty(transition.AutomationId))
                        {
                            AutomationProperties.SetAutomationId(_window, transition.AutomationId);

                            _currentTransitionIndex++;

                            // Reset to initial state if we've completed all transitions and the flag is set
                            if (_currentTransitionIndex >= _transitions.Count && transition.ResetAfterLastTransition)
                            {
                                _currentTransitionIndex = 0;
                            }
                        }
                    }
                }

                _lastViewportHeight = newHeight;
            }
            catch (Exception ex)
            {
                Logger.Debug(ex, "Error updating automation ID for viewport height change");
            }
        }
    }

    public struct WindowStateConfig
    {
        public string InitialId { get; set; }
        public IReadOnlyList<StateTransition> Transitions { get; set; }
    }
}
