/*
 * Turns a lambda such as () => Name into the string "Name" by reading its expression tree, not by
 * running it. It rejects a null argument and any lambda whose body is not a direct access to an
 * instance property.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace GartaFen.Base.Helpers {

    public static class PropertySupport {
        public static string ExtractPropertyName<T>(Expression<Func<T>> propertyExpresssion) {
            if (propertyExpresssion == null) {
                throw new ArgumentNullException("propertyExpresssion");
            }

            // Only a bare member access passes. A method call or a constant body gives null here
            // and is rejected.
            var memberExpression = propertyExpresssion.Body as MemberExpression;
            if (memberExpression == null) {
                throw new ArgumentException("The expression is not a member access expression.", "propertyExpresssion");
            }

            var property = memberExpression.Member as PropertyInfo;
            if (property == null) {
                throw new ArgumentException("The member access expression does not access a property.", "propertyExpresssion");
            }

            // Passing true includes non-public getters, so the static check also covers private
            // getters.
            var getMethod = property.GetGetMethod(true);
            if (getMethod.IsStatic) {
                throw new ArgumentException("The referenced property is a static property.", "propertyExpresssion");
            }

            return memberExpression.Member.Name;
        }
    }
}
