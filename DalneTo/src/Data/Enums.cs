/*
 * Enumerations for typing mode, how a send ended, the key used to send, typing progress and where
 * text comes from. It also holds an initialisation contract with two event-and-method pairs, one
 * of which takes a TypeInfo.
 */
using System;

namespace DalneTo.Data
{
	public enum MatchMode
	{
		Normal,
		Match,
		Practice
	}

	public interface IInit
	{
		event EventHandler Init;

		void InitAll();

		event EventHandler GetTextInit;

		void GetTextInitAll(TypeInfo typeInfo);
	}

	//正在发送状态
	public enum SendState
	{
		Completed,
		Error,
		NotFound,
		Ready,
		Limited
	}


	public enum SendFlag
	{
		AltS,
		CEnter,
		Enter
	}

	public enum TypeState
	{
		WaitType,
		Typing,
		Pause,
		TypeOver,
		Wrong,
		Waiting
	}

	public enum TextGetType
	{
		Mouse,
		Tab
	}

	public enum 值类型

	{
		整型,
		双精度,
		字符串,
		图片,
	}

}
