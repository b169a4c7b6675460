/*
 * Combines child filters with an operation that can be switched at run time, And or Or. The log
 * message delegate from Test belongs to the last child tested.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace BRIRETO.Filtering.Filters
{
    public class ControlledBoolFilter<T> : BoolFilter<T>
    {
        public ControlledBoolFilter(LogicalOperation operation, params Filter<T>[] filters)
            : base(filters) =>
            _operation = operation;

        public ControlledBoolFilter(LogicalOperation operation, IEnumerable<Filter<T>> filters)
            : base(filters) =>
            _operation = operation;

        private LogicalOperation _operation;

        public LogicalOperation Operation
        {
            get => _operation;
            set
            {
                // Assigning the current operation raises nothing; a real change raises
                // FilterChanged.
                if (_operation == value) return;
                _operation = value;
                RaiseFilterChanged();
            }
        }

        public void Change(LogicalOperation operation, IEnumerable<Filter<T>> filters)
        {
            // The field is set before FilterList so the events raised by the list replacement
            // already see the new operation.
            _operation = operation;
            FilterList = filters;
        }

        public override bool Test(T item)
        {
            Func<string> getMsg;
            return Test(item, out getMsg);
        }

        /// <summary>
        /// And stops at the first failing child and Or at the first passing one. With no children,
        /// And returns true and Or returns false.
        /// </summary>
        public override bool Test(T item, out Func<string> getLogMsg)
        {
            getLogMsg = () => null;
            foreach (var filter in Filters)
            {
                switch (Operation)
                {
                    case LogicalOperation.And:
                        if (!filter.Test(item, out getLogMsg))
                            return false;
                        break;
                    case LogicalOperation.Or:
                        if (filter.Test(item, out getLogMsg))
                            return true;
                        break;
                }
            }

            // Reaching here means every child passed under And, or none passed under Or.
            return Operation == LogicalOperation.And;
        }

        public override string ToString() => Filters.ToString(" " + Operation + " ");
    }
}
