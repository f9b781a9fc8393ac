/*
 * Keeps the CAU availability query current from two event sources hooked up in the constructor.
 * When the app reports that the WELNOVEL service has started, it asks the query to fetch the
 * state. When the pipe reports an availability change, it passes the changed entry to the query's
 * UpdateOrRemove.
 */
using System;
using WelraVik.IPC;
using WelraVik.IPC.Queries;
using WelraVik.Utils;
using NLog;
using Newtonsoft.Json;

namespace WelraVik.Cache.Services
{
    public class CauAvailabilityStateHandler
    {
        private readonly IGetCauAvailabilityWELNOVELQuery _mGetCauAvailabilityWELNOVELQuery;
        private readonly Logger _mLogger;

        public CauAvailabilityStateHandler(IGetCauAvailabilityWELNOVELQuery getCauAvailabilityWELNOVELQuery)
        {
            _mGetCauAvailabilityWELNOVELQuery = getCauAvailabilityWELNOVELQuery;
            _mLogger = LogHelper.GetLogger(nameof(CauAvailabilityStateHandler));
            
            PipeEventManager.CauAvailabilityChangedEvent += OnCauAvailabilityChangedEvent;
            App.MessageMediator.MessageReceived += OnMessageReceived;
        }

        private async void OnMessageReceived(string jsonMessage)
        {
            var command = App.CrackAppMessage(jsonMessage, out _);
            if (command == "WELNOVELServiceStarted")
            {
                // The fetched value is not used here; errors are logged because an exception
                // leaving an async void handler would not reach the code that raised the event.
                try {
                    await _mGetCauAvailabilityWELNOVELQuery.Get();
                } catch (Exception e) {
                    _mLogger.Error(e, "Failed to fetch cau availability state during initialization");
                }
            }
        }

        private async void OnCauAvailabilityChangedEvent(string parameters)
        {
            _mLogger.Info(parameters);
            // Malformed JSON, or a payload without Data, is dropped after the raw text has been
            // logged above.
            if (!JsonUtils.TryDeserializeJson<ECDEventParameter<IPC.Models.CauDomainEntry>>(parameters, out var entry) || entry?.Data == null)
            {
                return;
            }
            var caudomain = entry.Data;
            await _mGetCauAvailabilityWELNOVELQuery.UpdateOrRemove(caudomain);
        }
    }
}
