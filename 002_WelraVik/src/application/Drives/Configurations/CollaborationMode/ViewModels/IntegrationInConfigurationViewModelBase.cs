/*
 * Base for integration entries with value equality: the operators and both Equals overloads treat
 * two entries as equal when AppId and AppName match. The properties have protected setters, so
 * only derived constructors fill them in.
 */
using System;
using System.Collections.Generic;

namespace WelraVik.application.Drives.Configurations.CollaborationMode.ViewModels
{
    public abstract class IntegrationInConfigurationViewModelBase : IEquatable<IntegrationInConfigurationViewModelBase>
    {
        public bool IsSelectable { get; protected set; }
        public string AppId { get; protected set; }
        public string AppName { get; protected set; }
        public string EditorName { get; protected set; }

        public abstract bool Equals(IntegrationInConfigurationViewModelBase other);

        /// <summary>
        /// The reference check comes first, so two nulls compare equal. If exactly one side is
        /// null, the method returns false before the abstract Equals is reached.
        /// </summary>
        public static bool operator ==(IntegrationInConfigurationViewModelBase obj1, IntegrationInConfigurationViewModelBase obj2)
        {
            if (ReferenceEquals(obj1, obj2))
            {
                return true;
            }

            if (obj1 is null)
            {
                return false;
            }

            if (obj2 is null)
            {
                return false;
            }

            return obj1.Equals(obj2);
        }

        public static bool operator !=(IntegrationInConfigurationViewModelBase obj1, IntegrationInConfigurationViewModelBase obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            return obj is IntegrationInConfigurationViewModelBase integrationInConfiguration &&
                AppId == integrationInConfiguration.AppId &&
                AppName == integrationInConfiguration.AppName;
        }

        public override int GetHashCode()
        {
            // Hashes AppName only; entries that are equal by AppId and AppName share an AppName,
            // so equal entries always get the same hash.
            return -1937169414 + EqualityComparer<string>.Default.GetHashCode(AppName);
        }
    }
}
