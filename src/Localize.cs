using System;
using System.Linq.Expressions;

public class Localize
{
    public static readonly Localize Instance = new Localize();

    // The game's language is English: each key is the name of a Messages field holding its text.
    public string GetTextValue(string key)
    {
        return (string)typeof(Messages).GetField(key).GetValue(null);
    }

    public static string GetMemberName<T>(Expression<Func<T>> expression)
    {
        return ((MemberExpression)expression.Body).Member.Name;
    }
}
