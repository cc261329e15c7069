/*
 * Each typed getter passes the lambda to getDefaultSettingValue, which takes the property named by
 * the lambda's body and returns the text of its DefaultSettingValueAttribute. The getter then
 * parses that text, using the invariant culture for numbers so "0.5" reads the same in any locale.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.Linq.Expressions;

namespace ImageOverlayUtility.Helpers
{
    /// <summary>
    /// Reads the default that Settings.Designer.cs declares for a setting, whatever its current value.
    /// The setting is named by a lambda, e.g. () => Properties.Settings.Default.handlesSize.
    /// </summary>
    public static class SettingsHelper
    {
        public static bool getDefaultSettingBool<T>(Expression<Func<T>> setting)
        {
            return bool.Parse(getDefaultSettingValue(setting));
        }

        public static int getDefaultSettingInt<T>(Expression<Func<T>> setting)
        {
            // The getter must match the declared type: getDefaultSettingInt on handlesOpacity,
            // whose default is "0.5", throws FormatException.
            return int.Parse(getDefaultSettingValue(setting), CultureInfo.InvariantCulture);
        }

        public static double getDefaultSettingDouble<T>(Expression<Func<T>> setting)
        {
            return double.Parse(getDefaultSettingValue(setting), CultureInfo.InvariantCulture);
        }

        public static string getDefaultSettingString<T>(Expression<Func<T>> setting)
        {
            return getDefaultSettingValue(setting);
        }

        private static string getDefaultSettingValue<T>(Expression<Func<T>> setting)
        {
            // Only a plain property access is accepted; any other lambda body fails this cast.
            var member = ((MemberExpression)setting.Body).Member;
            var attribute = (DefaultSettingValueAttribute)Attribute.GetCustomAttribute(member, typeof(DefaultSettingValueAttribute));
            return attribute.Value;
        }
    }
}
