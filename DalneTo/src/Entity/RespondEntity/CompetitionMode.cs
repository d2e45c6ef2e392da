/*
 * Kinds and modes of competition. Because of the explicit values, Infinite is 0 and is therefore
 * the default value of CompetitionMode.
 */
using System;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace DalneTo.Entity.RespondEntity
{
	public enum CompetitionType
	{
		Single,
		Group
	}

	public enum CompetitionMode
	{
		Once = 1,
		Infinite = 0
	}
}
