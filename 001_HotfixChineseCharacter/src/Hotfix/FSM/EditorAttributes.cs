/*
 * Declares attributes that describe fields, classes and methods for an FSM graph editor, which
 * reads them by reflection. None of them has any behaviour: those with parameters only store their
 * constructor arguments in public fields. AttributeUsage limits where each one can go: fields for
 * display flags, classes for node menus, drawers and views, and methods for port handling.
 */
using System;
using System.Data.Common;
using UnityEngine;

namespace Hotfix.FSM
{
	/// <summary>
	/// 在 FSM 编辑器窗口显示的字段标志，可直接使用，也可以自定义ShowAsDrawerSO
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
	public class ShowInEditorAttribute : Attribute
	{

	}

	/// <summary>
	/// 输出节点标志[Output]
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
	public class OutputAttribute : Attribute
	{
		public string name;
		/// <summary>
		/// The constructor always overwrites this initializer, so the constructor's default of true
		/// is the value that applies.
		/// </summary>
		public bool allowMultiple = true;

		/// <summary>
		/// Both parameters are optional, so a bare [Output] leaves name null and allows multiple
		/// connections.
		/// </summary>
		public OutputAttribute(string name = null, bool allowMultiple = true)
		{
			this.name = name;
			this.allowMultiple = allowMultiple;
		}
	}

	/// <summary>
	/// 纵向标志
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
	public class VerticalAttribute : Attribute
	{

	}

	/// <summary>
	/// 右键单节点标志，内部的方法有唯一要求，即输入一个Vector2返回一个节点
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class NodeMenuItemAttribute : Attribute
	{
		/*路径或名称*/
		public string menuTitle;
		/*限制兼容的图的类型*/
		public Type onlyCompatibleWithGraph;

		/// <summary>
		/// Because AllowMultiple is set, one node class can carry several of these, each with its
		/// own title and graph restriction; null leaves either one unset.
		/// </summary>
		public NodeMenuItemAttribute(string menuTitle = null, Type onlyCompatibleWithGraph = null)
		{
			this.menuTitle = menuTitle;
			this.onlyCompatibleWithGraph = onlyCompatibleWithGraph;
		}
	}

	/// <summary>
	/// 绑定自定义特性抽屉到FSM编辑器中
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class FieldDrawerAttribute : Attribute
	{
		/*字段类型*/
		public Type fieldType;

		/// <summary>
		/// fieldType is the type of field that the marked drawer class is bound to.
		/// </summary>
		public FieldDrawerAttribute(Type fieldType)
		{
			this.fieldType = fieldType;
		}
	}

	/// <summary>
	/// 数据输入端口处理方式
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
	public class CustomPortInputAttribute : Attribute
	{
		/*端口名称*/
		public string fieldName;
		/*类型*/
		public Type inputType;
		/*兼容多种类型，类型信息都在type中描述了*/
		public bool allowCast;

		/// <summary>
		/// allowCast defaults to true, so the port is marked as accepting other types unless false
		/// is passed.
		/// </summary>
		public CustomPortInputAttribute(string fieldName, Type inputType, bool allowCast = true)
		{
			this.fieldName = fieldName;
			this.inputType = inputType;
			this.allowCast = allowCast;
		}
	}

	/// <summary>
	///   数据输出端口处理方式
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
	public class CustomPortOutputAttribute : Attribute
	{
		/*端口名称*/
		public string fieldName;
		/*类型*/
		public Type outputType;
		/*兼容多中类型，类型信息在type中描述*/
		public bool allowCast;

		public CustomPortOutputAttribute(string fieldName, Type outputType, bool allowCast = true)
		{
			this.fieldName = fieldName;
			this.outputType = outputType;
			this.allowCast = allowCast;
		}
	}


	/// <summary>
	/// Binds a method to the field named by fieldName. Because the name is a string, renaming the
	/// field is not caught at compile time.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
	public class CustomPortBehaviorAttribute : Attribute
	{
		/*行为绑定到的字段*/
		public string fieldName;

		public CustomPortBehaviorAttribute(string fieldName)
		{
			this.fieldName = fieldName;
		}
	}

	/// <summary>
	/// Unlike the other method attributes, this one allows multiples, so one method can be listed
	/// under several types. Its class name has no Attribute suffix, so it is applied under its
	/// exact name.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public class CustomPortTypeBehavior : Attribute
	{
		public Type type;

		public CustomPortTypeBehavior(Type type)
		{
			this.type = type;
		}
	}

	/// <summary>
	/// 绑定自定义节点视图表现到节点上
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public class CustomStackNodeView : Attribute
	{
		/// <summary>
		/// 节点类型
		/// </summary>
		public Type stackNodeType;

		public CustomStackNodeView(Type stackNodeType)
		{
			this.stackNodeType = stackNodeType;
		}
	}

	/// <summary>
	/// Pairs a field name with an expected value. value is typed object, so any constant can be
	/// given; how the two are compared is left to the code that reads the attribute.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
	public class VisibleIf : Attribute
	{
		public string fieldName;
		public object value;

		public VisibleIf(string fieldName, object value)
		{
			this.fieldName = fieldName;
			this.value = value;
		}
	}


	/// <summary>
	/// A parameterless marker; its empty constructor adds nothing beyond the implicit one.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
	public class ShowAsDrawer : Attribute
	{
		public ShowAsDrawer()
		{

		}
	}

	/// <summary>
	/// 节点内部的字段，定义节点的配置项
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class SettingAttribute : Attribute
	{
		public string name;

		/// <summary>
		/// name is optional and stays null when it is omitted.
		/// </summary>
		public SettingAttribute(string name = null)
		{
			this.name = name;
		}
	}

	/// <summary>
	/// A method-level marker that carries no data.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class IsCompatibleWithGraph : Attribute
	{

	}
}
