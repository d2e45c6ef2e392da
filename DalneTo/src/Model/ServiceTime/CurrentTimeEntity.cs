/*
 * Server time reply, converted from JSON by the service client's GetCurrentTime.
 */
using System;

namespace DalneTo.Model.ServiceTime
{
    public class CurrentTimeEntity
    {
        public DateTime Time { get; set; }
        public long TimeStamp { get; set; }
    }
}
