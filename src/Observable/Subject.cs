using System.Collections.Generic;
using UnityEngine;
using System;

namespace Observable
{
    /// <summary>
    /// Класс для подписки и вызова событий
    /// </summary>
    public class Subject
    {
        /// <summary>
        /// Register keeps insertion order, but Rise calls the observers from last to first.
        /// </summary>
        private List<Action> _observers = new List<Action>();

        /// <summary>
        /// Добавление события в очередь
        /// </summary>
        /// <param name="action"></param>
        public void Register(Action action)
        {
            // Contains uses delegate equality, so the same method on the same target registers
            // only once.
            if (!_observers.Contains(action))
            {
                _observers.Add(action);
            }
        }

        /// <summary>
        /// Удаление события из очереди
        /// </summary>
        /// <param name="action"></param>
        public void Unregister(Action action)
        {
            // Removing an action that was never registered does nothing.
            _observers.Remove(action);
        }

        /// <summary>
        /// Оповещает подписанные объекты
        /// </summary>
        public void Rise()
        {
            // Iterating backwards lets an observer unregister itself during Rise without skipping
            // the next one. Observers added during Rise are appended past the cursor and wait for
            // the next call. If an observer throws, the earlier-registered ones are not called.
            for (int i = _observers.Count - 1; i >= 0; i--)
            {
                if (_observers[i] != null)
                {
                    _observers[i]();
                }
                else
                {
                    // Register does not reject null, so a null entry is dropped here on the first
                    // Rise.
                    _observers.RemoveAt(i);
                }
            }
        }
    }
    /// <summary>
    /// Same contract as Subject; the one argument is passed to every observer.
    /// </summary>
    public class Subject<T>
    {
        private List<Action<T>> _observers = new List<Action<T>>();

        /// <summary>
        /// Добавление события в очередь
        /// </summary>
        public void Register(Action<T> action)
        {
            if (!_observers.Contains(action))
            {
                _observers.Add(action);
            }
        }

        /// <summary>
        /// Удаление события из очереди
        /// </summary>
        /// <param name="action"></param>
        public void Unregister(Action<T> action)
        {
            _observers.Remove(action);
        }

        /// <summary>
        /// Оповещает подписанные объекты
        /// </summary>
        public void Rise(T value)
        {
            for (int i = _observers.Count - 1; i >= 0; i--)
            {
                if (_observers[i] != null)
                {
                    _observers[i](value);
                }
                else
                {
                    _observers.RemoveAt(i);
                }
            }
        }
    }
    /// <summary>
    /// Same contract as Subject, with two arguments passed to every observer.
    /// </summary>
    public class Subject<T1, T2>
    {
        private List<Action<T1, T2>> _observers = new List<Action<T1, T2>>();

        /// <summary>
        /// Добавление события в очередь
        /// </summary>
        public void Register(Action<T1, T2> action)
        {
            if (!_observers.Contains(action))
            {
                _observers.Add(action);
            }
        }

        /// <summary>
        /// Удаление события из очереди
        /// </summary>
        /// <param name="action"></param>
        public void Unregister(Action<T1, T2> action)
        {
            _observers.Remove(action);
        }

        /// <summary>
        /// Оповещает подписанные объекты
        /// </summary>
        public void Rise(T1 value1, T2 value2)
        {
            for (int i = _observers.Count - 1; i >= 0; i--)
            {
                if (_observers[i] != null)
                {
                    _observers[i](value1, value2);
                }
                else
                {
                    _observers.RemoveAt(i);
                }
            }
        }
    }
    /// <summary>
    /// Same contract as Subject, with three arguments passed to every observer.
    /// </summary>
    public class Subject<T1, T2, T3>
    {
        private List<Action<T1, T2, T3>> _observers = new List<Action<T1, T2, T3>>();

        /// <summary>
        /// Добавление события в очередь
        /// </summary>
        public void Register(Action<T1, T2, T3> action)
        {
            if (!_observers.Contains(action))
            {
                _observers.Add(action);
            }
        }

        /// <summary>
        /// Удаление события из очереди
        /// </summary>
        /// <param name="action"></param>
        public void Unregister(Action<T1, T2, T3> action)
        {
            _observers.Remove(action);
        }

        /// <summary>
        /// Оповещает подписанные объекты
        /// </summary>
        public void Rise(T1 value1, T2 value2, T3 value3)
        {
            for (int i = _observers.Count - 1; i >= 0; i--)
            {
                if (_observers[i] != null)
                {
                    _observers[i](value1, value2, value3);
                }
                else
                {
                    _observers.RemoveAt(i);
                }
            }
        }
    }
}
