/*
 * Maps an alert's event type to one of three list views, so alert settings can offer that view's
 * column titles as fields and later render one field of the event's subject as text. Order, desk
 * and position event types are kept in separate lists. GetItems collects the matching view's
 * column titles. GetValue looks the same title up in that view and formats the subject through it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Users;
using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
using BRIRETO.Clients.WinForms.Panels;
using BRIRETO.Clients.WinForms.Views.Views;
using BRIRETO.WinForms.ExtList.Views;

namespace BRIRETO.Clients.WinForms.Classes.Alerts
{
    public static class EventSubjects
    {
        /// <summary>
        /// Each of these properties builds a new list on every read. An event type found in none of
        /// them gets no items and makes GetValue throw.
        /// </summary>
        static List<EventType> OrderTypeEvents =>new List<EventType>( new []
            {EventType.OrderAccepted, EventType.OrderRejected, EventType.OrderCancelled, EventType.OrderNotFilled, EventType.OrderFilled, EventType.OrderActivated, EventType.CommandTimeout, EventType.OrderCompleted, EventType.OrderModified, EventType.OrderIssued, EventType.OrderTimeout, EventType.FillReceived, EventType.OrderOverfilled, EventType.OrderExceedQty});
        static List<EventType> UserTypeEvents => new List<EventType>(new[]
            {EventType.DeskConnected, EventType.DeskDisconnected});
        static List<EventType> PositionTypeEvents => new List<EventType>(new[]
            {EventType.PositionError, EventType.PositionExceedLimit});
        
        /// <summary>
        /// All three lists are checked, so a type listed in more than one would gather the titles
        /// of every matching view, in the order orders, desks, positions. An unlisted type returns
        /// an empty array.
        /// </summary>
        public static string[] GetItems(EventType eventType)
        {
            var res = new List<string>();
            if (OrderTypeEvents.Contains(eventType))
            {
                FullFill(Singleton<StandardOrderView>.Instance, res);
            }
            if (UserTypeEvents.Contains(eventType))
            {
                FullFill(Singleton<UserView>.Instance, res);
                
            }
            if (PositionTypeEvents.Contains(eventType))
            {
                FullFill(Singleton<AvgPositionView>.Instance, res);
            }

            return res.ToArray();
        }

        private static void FullFill<T>(ExtView<T> view, List<string> res)
        {
            view.Columns.ForEach(col => res.Add(col.FullTitle));
        }

        public static string GetValue(object subject, EventType eventType, string fieldFullName)
        {
            if (OrderTypeEvents.Contains(eventType))
            {
                // The subject is cast with as, so a subject of another type reaches the column as
                // null. Order subjects are first wrapped in an OrderListItem.
                return Singleton<StandardOrderView>.Instance[fieldFullName]
                    .GetString(new OrderListItem(subject as IOrder));
            }

            if (UserTypeEvents.Contains(eventType))
            {
                return Singleton<UserView>.Instance[fieldFullName].GetString(subject as User);
            }

            if (PositionTypeEvents.Contains(eventType))
            {
                return Singleton<AvgPositionView>.Instance[fieldFullName].GetString(subject as IPositionWrapper);
            }

            throw new ArgumentException("Event subject is not typed");
        }
    }
}
