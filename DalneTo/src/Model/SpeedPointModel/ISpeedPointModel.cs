/*
 * Holds typing report data and the list of points found from it. SetSource supplies the reports
 * together with the source text.
 */
using System.Collections.Generic;
using DalneTo.Data;

namespace DalneTo.Model.SpeedPointModel
{
    public interface ISpeedPointModel
    {
        List<TypeReportData> Source { get; set; }

        List<SpeedPointEntity> FindFlag { get; set; }

        void SetSource(List<TypeReportData> source, string sourceText);
    }
}
