// Stand-in for UniRx, built on System.Reactive: the reactive property, the button and disable
// streams and the Subscribe that the game's scripts use.
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using UnityEngine;
using UnityEngine.UI;

namespace UniRx
{
    /// <summary>
    /// Sends only changes, and the current value to each new subscriber.
    /// </summary>
    public class IntReactiveProperty : IObservable<int>
    {
        readonly BehaviorSubject<int> subject;

        public IntReactiveProperty(int initialValue)
        {
            subject = new BehaviorSubject<int>(initialValue);
        }

        public int Value
        {
            get { return subject.Value; }
            set
            {
                if (subject.Value != value)
                {
                    subject.OnNext(value);
                }
            }
        }

        public IDisposable Subscribe(IObserver<int> observer)
        {
            return subject.Subscribe(observer);
        }
    }

    public static class UniRxExtensions
    {
        public static IObservable<Unit> OnClickAsObservable(this Button button)
        {
            return Observable.FromEvent(call => button.onClick.AddListener(call), call => button.onClick.RemoveListener(call));
        }

        /// <summary>
        /// Ends when the GameObject is disabled or destroyed.
        /// </summary>
        public static IObservable<T> TakeUntilDisable<T>(this IObservable<T> source, GameObject target)
        {
            return source.TakeUntil(Observable.FromEvent(call => target.disabled += call, call => target.disabled -= call));
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return ObservableExtensions.Subscribe(source, onNext);
        }
    }
}
