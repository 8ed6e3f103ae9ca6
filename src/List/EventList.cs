/*
 * A List<T> that raises DataChanged after every add, insert, replace, remove or clear done through
 * its own members. These members hide the List<T> ones with "new", so the events fire only when
 * calls go through an EventList reference. Calls through List<T> or IList<T>, and members not
 * redeclared here such as AddRange or Sort, change the list silently.
 */
using System;
using System.Collections.Generic;

namespace Fiskal.List
{
    public class EventList<T> : List<T>
    {
        /// <summary>
        /// -1 means no selection. The selection events are raised only by derived classes through
        /// the protected On methods.
        /// </summary>
        public virtual int SelectedIndex { get; protected set; } = -1;

        #region Events

        public event SimpleEventHandler DataChanged;

        public event SimpleEventHandler SelectionChanging;

        public event SimpleEventHandler SelectionChanged;

        #endregion Events

        public EventList()
        {
        }

        public EventList( System.Collections.Generic.IEnumerable<T> collection )
            : base( collection )
        {
        }

        public EventList( int capacity )
            : base( capacity )
        {
        }

        public new T this[int index]
        {
            get => base[index];
            // DataChanged fires even when the new value equals the old one.
            set
            {
                base[index] = value;
                OnDataChanged();
            }
        }

        public new void Add( T item )
        {
            base.Add( item );
            OnDataChanged();
        }

        public new void Clear()
        {
            base.Clear();
            OnDataChanged();
        }

        protected void Dispose()
        {
            DataChanged = null;
            SelectionChanged = null;
        }

        public new void Insert( int index, T item )
        {
            base.Insert( index, item );
            OnDataChanged();
        }

        protected virtual void OnDataChanged()
        {
            DataChanged?.Invoke();
        }

        protected virtual void OnSelectionChanged()
        {
            SelectionChanged?.Invoke();
        }

        protected virtual void OnSelectionChanging()
        {
            SelectionChanging?.Invoke();
        }

        /// <summary>
        /// Fires DataChanged only when an item was actually removed.
        /// </summary>
        public new bool Remove( T item )
        {
            if ( base.Remove( item ) )
            {
                OnDataChanged();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Fires DataChanged only when at least one item matched.
        /// </summary>
        public new int RemoveAll( Predicate<T> match )
        {
            int res = base.RemoveAll( match );
            if ( res > 0 )
            {
                OnDataChanged();
            }
            return res;
        }

        public new void RemoveAt( int index )
        {
            base.RemoveAt( index );
            OnDataChanged();
        }
    }
}
