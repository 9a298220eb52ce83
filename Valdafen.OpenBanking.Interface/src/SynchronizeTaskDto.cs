/*
 * Describes a requested account sync: an auth URL, its expiry, a success flag and an int Status,
 * which the three constants name but do not restrict.
 */
using System;

namespace Valdafen.OpenBanking.Interface
{
    public class SynchronizeTaskDto
    {
        public const int StatusUnknown = 0;
        public const int StatusAllQueued = 1;
        public const int SupervisedLoginRequired = 2;

        public string AuthUrl { get; set; }
        public DateTime? ExpiresAt { get; set; }
        public int Status { get; set; }
        public bool Success { get; set; }
    }
}
