/*
 * Underline colours and styles. Colours are shifted left four bits into the high nibble and styles
 * sit in the low nibble, so one byte can carry both. For example, Red | Wave = 0x50 | 0x08 = 0x58.
 */
using System;

namespace DalneTo.EnvironmentModel
{
	public enum UnderlineColor
	{

		Black = 0x00 << 4,

		Blue = 0x01 << 4,

		Cyan = 0x02 << 4,

		LimeGreen = 0x03 << 4,

		Magenta = 0x04 << 4,

		Red = 0x05 << 4,

		Yellow = 0x06 << 4,

		White = 0x07 << 4,

		DarkBlue = 0x08 << 4,

		DarkCyan = 0x09 << 4,

		Green = 0x0A << 4,

		DarkMagenta = 0x0B << 4,

		Brown = 0x0C << 4,

		OliveGreen = 0x0D << 4,

		DarkGray = 0x0E << 4,

		Gray = 0x0F << 4,

	}

	public enum UnderlineStyle
	{

		None = 0x00,

		Normal = 0x01,

		Word = 0x02,

		Double = 0x03,

		Dotted = 0x04,

		Dash = 0x05,

		DashDot = 0x06,

		DashDotDot = 0x07,

		Wave = 0x08,

		Thick = 0x09,

		HairLine = 0x0A,

		DoubleWave = 0x0B,

		HeavyWave = 0x0C,

		LongDash = 0x0D,

	}
}
