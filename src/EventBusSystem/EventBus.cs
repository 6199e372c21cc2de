/*
 * Routes events to registered callbacks, keyed by a tag and the static type argument T, through
 * one bus instance reached via SingletonMB. The static EventBus forwards every call to
 * EventBusInternal. EventBusInternal keeps two maps, one for callbacks taking only the event and
 * one for callbacks taking the event plus a parameter; each maps a DictionaryKey to callbacks
 * wrapped in untyped delegates. Subscriber components store bindings made through the
 * MonoBehaviour extensions and subscribe or unsubscribe them all on Unity lifecycle messages.
 * AnimationExtension adds helpers that tolerate a null Animation for names and speed, plus reverse
 * playback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace EventBusSystem
{
    /// <summary>
    /// Pairs a tag with an event type, so both must match for a subscription to receive a dispatch.
    /// </summary>
    internal class DictionaryKey
    {
        public Type Type;
        public object Tag;

        public DictionaryKey(object tag, Type type)
        {
            Tag = tag;
            Type = type;
        }

        public override int GetHashCode()
        {
            // Tag must be non-null here, since its GetHashCode is called directly.
            return Tag.GetHashCode() ^ Type.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (obj is DictionaryKey)
            {
                DictionaryKey other = (DictionaryKey)obj;
                // Tags compare with Equals, so two equal strings form the same key; passing
                // "default" as a tag is the same as using DefaultTag.
                return Tag.Equals(other.Tag) && Type.Equals(other.Type);
            }
            return false;
        }
    }

    // static util class
    public static class EventBus
    {
        public static void Clear()
        {
            // Empties both observer maps; lifecycle subscriber components keep their stored
            // bindings and can subscribe them again on their next OnEnable.
            SingletonMB<EventBusInternal>.instance.Clear();
        }

        public static void Subscribe<T>(Action<T> eventCallback)
        {
            SingletonMB<EventBusInternal>.instance.Subscribe<T>(eventCallback);
        }
        public static void Subscribe<T>(object tag, Action<T> eventCallback)
        {
            SingletonMB<EventBusInternal>.instance.Subscribe<T>(tag, eventCallback);
        }
        public static void Subscribe<T>(Action<T, object> eventCallback)
        {
            SingletonMB<EventBusInternal>.instance.Subscribe<T>(eventCallback);
        }
        public static void Subscribe<T>(object tag, Action<T, object> eventCallback)
        {
            SingletonMB<EventBusInternal>.instance.Subscribe<T>(tag, eventCallback);
        }
        public static void Unsubscribe<T>(Action<T> eventCallback)
        {
            // Untagged unsubscribes use DefaultTag, the same tag the untagged Subscribe overloads
            // register under.
            SingletonMB<EventBusInternal>.instance.Unsubscribe<T>(EventBusInternal.DefaultTag, eventCallback);
        }
        public static void Unsubscribe<T>(object tag, Action<T> eventCallback)
        {
            SingletonMB<EventBusInternal>.instance.Unsubscribe<T>(tag, eventCallback);
        }
        public static void Unsubscribe<T>(Action<T, object> eventCallback)
        {
            SingletonMB<EventBusInternal>.instance.Unsubscribe<T>(EventBusInternal.DefaultTag, eventCallback);
        }
        public static void Unsubscribe<T>(object tag, Action<T, object> eventCallback)
        {
            SingletonMB<EventBusInternal>.instance.Unsubscribe<T>(tag, eventCallback);
        }
        public static void Dispatch<T>(T action)
        {
            // The parameter is null here, so only callbacks taking just the event run and
            // Action<T, object> subscribers are skipped.
            SingletonMB<EventBusInternal>.instance.Dispatch<T>(EventBusInternal.DefaultTag, action, null);
        }

        public static void Dispatch<T>(T action, object param)
        {
            SingletonMB<EventBusInternal>.instance.Dispatch<T>(EventBusInternal.DefaultTag, action, param);
        }
        public static void Dispatch<T>(object tag, T action, object param)
        {
            SingletonMB<EventBusInternal>.instance.Dispatch<T>(tag, action, param);
        }
    }

    public class EventBusInternal : SingletonMB<EventBusInternal>
    {
        /// <summary>
        /// Tag used by every overload that takes no tag.
        /// </summary>
        public const string DefaultTag = "default";

        /// <summary>
        /// Inner maps are keyed by the callback delegate. Subscribing an equal delegate
        /// again replaces the entry instead of adding a second one, and Unsubscribe must pass an
        /// equal delegate.
        /// </summary>
        private Dictionary<DictionaryKey, Dictionary<Delegate, OnEventWrapper>> eventObservers = new Dictionary<DictionaryKey, Dictionary<Delegate, OnEventWrapper>>();
        /// <summary>
        /// Same layout as eventObservers, for callbacks that also receive a parameter; the two maps
        /// are separate, so one kind of subscription never shadows the other.
        /// </summary>
        private Dictionary<DictionaryKey, Dictionary<Delegate, OnEventWithParamWrapper>> eventWithParamObservers = new Dictionary<DictionaryKey, Dictionary<Delegate, OnEventWithParamWrapper>>();

        public void Clear()
        {
            eventObservers.Clear();
            eventWithParamObservers.Clear();
        }

        public void Subscribe<T>(Action<T> eventCallback)
        {
            Subscribe<T>(DefaultTag, eventCallback);
        }
        public void Subscribe<T>(object tag, Action<T> eventCallback)
        {
            // The key uses typeof(T), the compile-time type argument; dispatching a derived object
            // as its base type reaches only base-type subscribers.
            DictionaryKey key = new DictionaryKey(tag, typeof(T));
            if (!eventObservers.ContainsKey(key))
            {
                eventObservers[key] = new Dictionary<Delegate, OnEventWrapper>();
            }
            // The wrapper casts the untyped event back to T before calling the callback.
            eventObservers[key][eventCallback] = new OnEventWrapper((object e) =>
            {
                eventCallback((T)e);
            });
        }
        public void Subscribe<T>(Action<T, object> eventCallback)
        {
            Subscribe<T>(DefaultTag, eventCallback);
        }
        public void Subscribe<T>(object tag, Action<T, object> eventCallback)
        {
            DictionaryKey key = new DictionaryKey(tag, typeof(T));
            if (!eventWithParamObservers.ContainsKey(key))
            {
                eventWithParamObservers[key] = new Dictionary<Delegate, OnEventWithParamWrapper>();
            }
            eventWithParamObservers[key][eventCallback] = new OnEventWithParamWrapper((object e, object param) =>
            {
                eventCallback((T)e, param);
            });
        }
        public void Unsubscribe<T>(Action<T> eventCallback)
        {
            Unsubscribe<T>(DefaultTag, eventCallback);
        }
        public void Unsubscribe<T>(object tag, Action<T> eventCallback)
        {
            DictionaryKey key = new DictionaryKey(tag, typeof(T));
            Dictionary<Delegate, OnEventWrapper> observers;
            if (eventObservers.TryGetValue(key, out observers) && observers != null)
            {
                // Removing a callback leaves the inner map in place even when it becomes empty, so
                // Dispatch still treats the key as known.
                observers.Remove(eventCallback);
            }
        }
        public void Unsubscribe<T>(Action<T, object> eventCallback)
        {
            Unsubscribe<T>(DefaultTag, eventCallback);
        }
        public void Unsubscribe<T>(object tag, Action<T, object> eventCallback)
        {
            DictionaryKey key = new DictionaryKey(tag, typeof(T));
            Dictionary<Delegate, OnEventWithParamWrapper> observers;
            if (eventWithParamObservers.TryGetValue(key, out observers) && observers != null)
            {
                observers.Remove(eventCallback);
            }
        }
        public void Dispatch<T>(T action)
        {
            Dispatch<T>(DefaultTag, action, null);
        }
        public void Dispatch<T>(T action, object param)
        {
            Dispatch<T>(DefaultTag, action, param);
        }
        public void Dispatch<T>(object tag, T action, object param)
        {
            bool dispatched = false;
            DictionaryKey key = new DictionaryKey(tag, typeof(T));
            if (eventObservers.ContainsKey(key))
            {
                dispatched = true;
                // A copy is enumerated, so observers may subscribe or unsubscribe on the same key
                // while it is being dispatched.
                foreach (OnEventWrapper observer in new List<OnEventWrapper>(eventObservers[key].Values))
                {
                    observer(action);
                }
            }
            // Parameter callbacks run only when param is non-null; e.g. Dispatch(evt) with no
            // param never reaches them.
            if (param != null && eventWithParamObservers.ContainsKey(key))
            {
                dispatched = true;
                foreach (OnEventWithParamWrapper observer in new List<OnEventWithParamWrapper>(eventWithParamObservers[key].Values))
                {
                    observer(action, param);
                }
            }
            // The warning fires only when neither map has the key; a key whose inner map was
            // emptied by Unsubscribe counts as dispatched even though no callback ran.
            if (!dispatched)
            {
                Debug.LogWarning(string.Format("[QUALETRO::EventBusInternal] {0}:: EventBus.Dispatch failed to send: (tag:{1}, action:{2}, param:{3})", "OnValueChanged", tag, action, param));
            }
        }
    }

    //subscriber utilities
    public class EventBusSubscriberBase : MonoBehaviour
    {
        /// <summary>
        /// Holds every binding made on this component; enable, disable and destroy act on all of
        /// them.
        /// </summary>
        protected Action<bool> subscribeCaller;

        /// <summary>
        /// Builds a closure that subscribes when passed true and unsubscribes when passed false,
        /// adds it to subscribeCaller, then subscribes at once.
        /// </summary>
        public void SetSubscribeCaller<T>(object tag, Action<T> onEvent)
        {
            Action<bool> caller = (active) =>
            {
                if(active)
                {
                    SingletonMB<EventBusInternal>.instance.Subscribe<T>(tag, onEvent);
                }
                else if(SingletonMB<EventBusInternal>.IsExistInstance())
                {
                    // Reached only when IsExistInstance reports a bus; with none, the binding is
                    // dropped without any call on the bus.
                    SingletonMB<EventBusInternal>.instance.Unsubscribe<T>(tag, onEvent);
                }
            };
            // Callers are appended to the multicast delegate, so one invocation toggles every
            // binding in the order they were made.
            subscribeCaller += caller;
            caller(true);
        }

        /// <summary>
        /// Same as the overload above, for callbacks that also receive the dispatch parameter.
        /// </summary>
        public void SetSubscribeCaller<T>(object tag, Action<T,object> onEvent)
        {
            Action<bool> caller = (active) =>
            {
                if (active)
                {
                    SingletonMB<EventBusInternal>.instance.Subscribe<T>(tag, onEvent);
                }
                else if (SingletonMB<EventBusInternal>.IsExistInstance())
                {
                    SingletonMB<EventBusInternal>.instance.Unsubscribe<T>(tag, onEvent);
                }
            };
            subscribeCaller += caller;
            caller(true);
        }
    }
    
    public class EventBusDestroySubscriber : EventBusSubscriberBase
    {
        void Awake()
        {
            // AddComponent runs Awake before SetSubscribeCaller is called, so subscribeCaller is
            // still null on a fresh component, and the first subscription comes from
            // SetSubscribeCaller itself.
            if(subscribeCaller != null)
            {
                subscribeCaller(true);
            }
        }

        void OnDestroy(){
            if (subscribeCaller != null)
            {
                // Removes every binding stored on this component when it is destroyed.
                subscribeCaller(false);
            }
        }
    }

    public class EventBusDisableSubscriber : EventBusSubscriberBase
    {

        void OnEnable()
        {
            if (subscribeCaller != null)
            {
                // On re-enable all stored bindings subscribe again; because the inner maps are
                // keyed by delegate, a callback already present is replaced rather than added
                // twice.
                subscribeCaller(true);
            }
        }

        void OnDisable()
        {
            if (subscribeCaller != null)
            {
                // Disabling unsubscribes every binding, while subscribeCaller keeps them for the
                // next OnEnable.
                subscribeCaller(false);
            }
        }
    }

    public static class EventBusExtension
    {
        #region bind On disable

        public static void BindUntilDisable<T>(this MonoBehaviour mono, Action<T> onEvent)
        {
            // Bindings last while the subscriber component is enabled and come back when it is
            // re-enabled.
            GetOrAddComponent<T, EventBusDisableSubscriber>(mono, EventBusInternal.DefaultTag, onEvent);
        }
        public static void BindUntilDisable<T>(this MonoBehaviour mono, object tag, Action<T> onEvent)
        {
            GetOrAddComponent<T, EventBusDisableSubscriber>(mono, tag, onEvent);
        }
        public static void BindUntilDisable<T>(this MonoBehaviour mono, Action<T, object> onEvent)
        {
            GetOrAddComponent<T, EventBusDisableSubscriber>(mono, EventBusInternal.DefaultTag, onEvent);
        }
        public static void BindUntilDisable<T>(this MonoBehaviour mono, object tag, Action<T, object> onEvent)
        {
            GetOrAddComponent<T, EventBusDisableSubscriber>(mono, tag, onEvent);
        }

        #endregion

        #region bind On Destroy

        public static void BindUntilDestroy<T>(this MonoBehaviour mono, Action<T> onEvent)
        {
            // Bindings last until the subscriber component is destroyed, which also happens when
            // its GameObject is destroyed.
            GetOrAddComponent<T, EventBusDestroySubscriber>(mono, EventBusInternal.DefaultTag, onEvent);
        }
        public static void BindUntilDestroy<T>(this MonoBehaviour mono, object tag, Action<T> onEvent)
        {
            GetOrAddComponent<T, EventBusDestroySubscriber>(mono, tag, onEvent);
        }
        public static void BindUntilDestroy<T>(this MonoBehaviour mono, Action<T, object> onEvent)
        {
            GetOrAddComponent<T, EventBusDestroySubscriber>(mono, EventBusInternal.DefaultTag, onEvent);
        }
        public static void BindUntilDestroy<T>(this MonoBehaviour mono, object tag, Action<T, object> onEvent)
        {
            GetOrAddComponent<T, EventBusDestroySubscriber>(mono, tag, onEvent);
        }

        #endregion

        /// <summary>
        /// Reuses an existing S on the same GameObject, adding to its stored bindings.
        /// </summary>
        static void GetOrAddComponent<T,S>(MonoBehaviour mono, object tag, Action<T> onEvent) where S : EventBusSubscriberBase
        {
            S subscriber = mono.GetComponent<S>();
            if (null == subscriber)
            {
                subscriber = mono.gameObject.AddComponent<S>();
            }

            subscriber.SetSubscribeCaller<T>(tag, onEvent);
        }
        static void GetOrAddComponent<T, S>(MonoBehaviour mono, object tag, Action<T, object> onEvent) where S : EventBusSubscriberBase
        {
            S subscriber = mono.GetComponent<S>();
            if (null == subscriber)
            {
                subscriber = mono.gameObject.AddComponent<S>();
            }

            subscriber.SetSubscribeCaller<T>(tag, onEvent);
        }
    }
}

// default extension
public static class AnimationExtension
{
    public static List<string> GetAnimationNames(this Animation anim)
    {
        List<string> lst = new List<string>();
        // A null Animation yields an empty list rather than throwing.
        if (anim == null) return lst;
        // Enumerating an Animation yields its AnimationState entries, one per clip.
        foreach (AnimationState state in anim)
        {
            lst.Add(state.name);
        }
        return lst;
    }

    public static void SetSpeed(this Animation anim, float speed)
    {
        if (anim == null) return;
        foreach (AnimationState state in anim)
        {
            // Applies the same speed to every state, including states that are not playing.
            state.speed = speed;
        }
    }

    public static void SetSpeed(this Animation anim, string name, float speed)
    {
        if (anim == null) return;
        // The indexer gives null for an unknown state name, so unknown names are ignored.
        if (anim[name] == null) return;
        anim[name].speed = speed;
    }

    public static void SetSpeed(this AnimationEndListener listener, float speed)
    {
        // Passes the listener's targetAnimation on, so a null target is caught by the null check
        // in the overload it calls.
        SetSpeed(listener.targetAnimation, speed);
    }

    public static void SetSpeed(this AnimationEndListener listener, string name, float speed)
    {
        SetSpeed(listener.targetAnimation, name, speed);
    }

    /// <summary>
    /// Animation의 재생 방향을 반대로 하여 상태를 갱신하여줌.
    /// </summary>
    /// <param name="anim"></param>
    public static void ReversePlay(this Animation anim)
    {
        // Reverses the default clip, so anim.clip must be set.
        ReversePlay(anim, anim.clip.name);
    }
    public static void ReversePlay(this Animation anim, string name)
    {
        anim[name].speed = -1.0f;
        // With speed -1, starting from time = length plays the clip from its last frame back to
        // its start.
        anim[name].time = anim[name].length;
        anim.Play(name);
    }
}
