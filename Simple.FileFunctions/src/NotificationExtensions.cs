using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Simple
{
    /// <summary>
    /// PropertyChanged.Notify(() => Property): raises the event for the property the lambda names,
    /// with the object the lambda reads it from as sender. Does nothing without subscribers. In the
    /// enclosing namespace Simple, so that every part's code sees it without a using.
    /// </summary>
    public static class NotificationExtensions
    {
        public static void Notify<T>(this PropertyChangedEventHandler handler, Expression<Func<T>> property)
        {
            if (handler == null)
                return;
            var member = (MemberExpression)property.Body;
            // () => Name captures only this, which the lambda holds as a constant.
            var owner = member.Expression as ConstantExpression;
            object sender = owner != null ? owner.Value : null;
            if (owner == null && member.Expression != null)
                sender = Expression.Lambda<Func<object>>(Expression.Convert(member.Expression, typeof(object))).Compile()();
            handler(sender, new PropertyChangedEventArgs(member.Member.Name));
        }
    }
}
