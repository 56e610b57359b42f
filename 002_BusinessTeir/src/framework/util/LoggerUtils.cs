/*
 * Returns the log4net logger that LogManager keeps for the given type.
 */
using log4net;
using System;

namespace BusinessTeir.framework.util
{
    public class LoggerUtils
    {
        public static ILog GetLogger(Type type)
        {
            return LogManager.GetLogger(type);
        }
    }
}
