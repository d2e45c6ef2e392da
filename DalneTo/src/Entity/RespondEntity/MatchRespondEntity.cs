/*
 * One match text from the service response, with its content, identifiers, difficulty, competition
 * mode, start and publish times, and whether this machine already took part. It has no logic, and
 * its only import serves the DateTime fields.
 */
using System;

namespace DalneTo.Entity.RespondEntity
{
    /// <summary>
    /// 比赛（赛文）
    /// </summary>
    public class MatchRespondEntity
    {
        public string Mid { get; set; }

        public int SwNumber { get; set; }

        public string Title { get; set; }

        public string Content { get; set; }

        public string Hash { get; set; }

        public int Priority { get; set; }

        public double Difficulty { get; set; }

        public CompetitionMode Method { get; set; }

        /// <summary>
        /// 开赛时间
        /// </summary>
        public DateTime StartTime { get; set; }

        /// <summary>
        /// 发布时间
        /// </summary>
        public DateTime ProvideTime { get; set; }

        /// <summary>
        /// 本机是否已参加
        /// </summary>
        public bool Matched { get; set; }
    }
}
