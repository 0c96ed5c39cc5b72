/*
 * Maps each main page type to the app mode it runs in, one to one for Discover, Survey and
 * Predictive, so callers can derive the mode from the page.
 */
using LorlaTo.Core.Data;
using BaseFramework.Core.Exceptions;


namespace LorlaTo.ViewModels
{
    public static class MainPageTypeUtils
    {
        public static AppModeType GetAppModeType(MainPageType type)
        {
            switch (type)
            {
                case MainPageType.Discover:
                    return AppModeType.Discover;

                case MainPageType.Survey:
                    return AppModeType.Survey;

                case MainPageType.Predictive:
                    return AppModeType.Predictive;

                // Any other value, such as an out-of-range integer cast to the enum, throws
                // instead of falling back to some mode.
                default:
                    throw new ParameterException(nameof(type), type, null);
            }
        }

    }
}
