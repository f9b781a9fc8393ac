/*
 * Base for policy options with value equality: ==, != and both Equals overloads treat two options
 * as equal when their CollaborationPolicy values match. The hash depends only on Value, so hashing
 * stays consistent with equality when options are used as dictionary or set keys.
 */
using WelraVik.application.CollaborationMode.Models;
using System;

namespace WelraVik.application.Drives.Configurations.CollaborationMode.ViewModels
{
    public abstract class CollaborationApplicationSettingsItemViewModelBase : global::Common.ObservableObject, IEquatable<CollaborationApplicationSettingsItemViewModelBase>
    {        
        public abstract bool Equals(CollaborationApplicationSettingsItemViewModelBase other);

        public virtual bool IsSelectable { get; set; }

        public CollaborationPolicy Value { get; set; }

        /// <summary>
        /// The reference check comes first, so two nulls compare equal. If exactly one side is
        /// null, the method returns false before the abstract Equals would dereference it.
        /// </summary>
        public static bool operator ==(CollaborationApplicationSettingsItemViewModelBase obj1, CollaborationApplicationSettingsItemViewModelBase obj2)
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

        public static bool operator !=(CollaborationApplicationSettingsItemViewModelBase obj1, CollaborationApplicationSettingsItemViewModelBase obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Returns false for null or any other type; otherwise compares Value directly without
        /// going through the abstract overload.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is CollaborationApplicationSettingsItemViewModelBase settingsItem && 
                Value == settingsItem.Value;
        }

        public override int GetHashCode()
        {
            return -1937169414 + Value.GetHashCode();
        }
    }
}
