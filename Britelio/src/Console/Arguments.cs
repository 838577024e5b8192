/*
 * Parses command-line switches into a case-insensitive name-to-value table and checks them against
 * Argument definitions that a subclass registers with AddArgument. The constructor reads the raw
 * args once. IsValid then walks the definitions and writes a formatted line to the shared error
 * buffer for each missing required switch, and for each child switch given without its parent.
 * DisplayHelp(title) builds a usage line that nests child switches under their parents, then lists
 * every switch with its wrapped description, grouped into required and optional. The name column
 * widens as definitions are added, so register them all before validating or printing.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace Britelio.Console
{
	public abstract class Arguments
	{
		#region Local Fields
		/// <summary>
		/// Registered definitions in the order they were added; children sit in the same flat list
		/// and are linked only by Parent.
		/// </summary>
		protected readonly List<Argument> _argumentList;
		
		/// <summary>
		/// Parsed switches; StringDictionary stores keys in lower case, so /Out and /out are one
		/// switch, and the first value given for a name is the one kept.
		/// </summary>
		private readonly StringDictionary _workArguments;
		private readonly string _executingAssemblyName;
		private readonly StringBuilder _error;

		/// <summary>
		/// Width of the switch-name column in help and error lines; starts at 5 and is raised by
		/// AddArgument.
		/// </summary>
		private int _argumentLength;
		private readonly int _maxTextWidth;
		 private int _descriptionWidth;
		#endregion

		#region Constructor
		public Arguments(string[] args, int maxTextWidth)
		{
			_argumentLength = 5;
			_maxTextWidth = maxTextWidth;
			_descriptionWidth = maxTextWidth - _argumentLength;

			_argumentList = new List<Argument>();
			_workArguments = new StringDictionary();
			_error = new StringBuilder();

			// Name of the assembly that called this constructor, without its extension, e.g.
			// tool.exe becomes tool; it starts the usage line.
			var executingAssemblyFile = new FileInfo(Assembly.GetCallingAssembly().Location);
			_executingAssemblyName = executingAssemblyFile.Name.Substring(0,
				executingAssemblyFile.Name.Length - executingAssemblyFile.Extension.Length);

			// Splitting "/name=value" gives {"", "name", "value"}, "/name" gives {"", "name"}, and
			// a bare value, even one with '=', gives one part, which the switch below relies on.
			var splitter = new Regex(@"^-{1,2}|^/|(?<=^(?:-{1,2}|/)[^=]*)=",
				RegexOptions.IgnoreCase | RegexOptions.Compiled);
			// Removes one optional single or double quote from each end of a value and keeps what
			// lies between.
			var remover = new Regex(@"^['""]?(.*?)['""]?$",
				RegexOptions.IgnoreCase | RegexOptions.Compiled);

			// Switch still waiting for a value from the next argument; e.g. {"/out", "f.txt",
			// "/v", "-x=3"} gives out=f.txt, v=true and x=3.
			string currentArgument = null;

			foreach (string arg in args)
			{
				string[] parts = splitter.Split(arg, 3);

				switch (parts.Length)
				{
					// Found a value (for the last parameter found (space separator))
					case 1:
						// A value with no pending switch, such as a leading bare word, is dropped.
						if (currentArgument != null)
						{
							if (!_workArguments.ContainsKey(currentArgument))
							{
								parts[0] = remover.Replace(parts[0], "$1");

								_workArguments.Add(currentArgument, parts[0]);
							}
							currentArgument = null;
						}
						break;

					// Found just a parameter
					case 2:
						// The previous switch got no value, so it becomes a flag set to "true".
						if ((currentArgument != null) && (!_workArguments.ContainsKey(currentArgument)))
						{
							_workArguments.Add(currentArgument, "true");
						}
						currentArgument = parts[1];
						break;

					// Found a parameter and value
					case 3:
						if ((currentArgument != null) && (!_workArguments.ContainsKey(currentArgument)))
						{
							_workArguments.Add(currentArgument, "true");
						}
						currentArgument = parts[1];

						// A name=value pair is stored at once and clears the pending switch, so a
						// bare word that follows it is dropped.
						if (!_workArguments.ContainsKey(currentArgument))
						{
							parts[2] = remover.Replace(parts[2], "$1");

							_workArguments.Add(currentArgument, parts[2]);
						}
						currentArgument = null;
						break;
				}
			}
			// A switch that ends the list has no value to take, so it becomes a "true" flag.
			if ((currentArgument != null) && (!_workArguments.ContainsKey(currentArgument)))
			{
				_workArguments.Add(currentArgument, "true");
			}
		}
		#endregion

		#region Properties
		/// <summary>
		/// Returns null for a switch that was not given, since StringDictionary yields null for
		/// missing keys.
		/// </summary>
		public string this[string argument]
		{
			get
			{
				return _workArguments[argument];
			}
		}
		#endregion

		#region Methods

		#region Public
		protected internal void AddArgument(Argument argument)
		{
			if (argument.Name.Length >= _argumentLength)
			{
				// Rounds up to the next multiple of 5 above the name length, so the name is always
				// followed by at least one space: a 7-letter name gives 10, a 10-letter name gives
				// 15.
				_argumentLength = ((argument.Name.Length / 5) + 1) * 5;
				_descriptionWidth = _maxTextWidth - _argumentLength;
			}
			_argumentList.Add(argument);
		}
		public bool IsHelpRequested()
		{
			// True when /?, -? or --? was given.
			return _workArguments.ContainsKey("?");
		}
		public virtual bool IsValid()
		{
			// Errors are appended and never cleared, so a second IsValid call adds the same lines
			// again.
			bool valid = true;

			// When help is requested nothing is checked and the result is true.
			if (!IsHelpRequested())
			{
				foreach (var argument in _argumentList)
				{
					// Top-level definitions are always checked; a child is checked only when its
					// parent switch was given, and otherwise it is an error only if the child
					// itself was given.
					if (argument.Parent == null)
					{
						if (!IsValidArgument(argument))
						{
							valid = false;
						}
					}
					else if (_workArguments.ContainsKey(argument.Parent.Name))
					{
						if (!IsValidArgument(argument))
						{
							valid = false;
						}
					}
					else if (_workArguments.ContainsKey(argument.Name))
					{
						// With a column width of 10, the inner Format yields "  /{0,-10}{1}", so
						// the name is padded to 10 characters before the message.
						_error.AppendLine(string.Format(string.Format("  /{{0,-{0}}}{{1}}", _argumentLength), argument.Name, string.Format("If this parameter is used then the parameter '/{0}' is required.", argument.Parent.Name)));
						valid = false;
					}
				}
			}
			return valid;
		}
		private bool IsValidArgument(Argument item)
		{
			if (item.Required)
			{
				if (!_workArguments.ContainsKey(item.Name))
				{
					_error.AppendLine(string.Format(string.Format("  /{{0,-{0}}}{{1}}", _argumentLength), item.Name, "This is a required parameter."));

					return false;
				}
			}
			return true;
		}
		public void AppendError(string argument, string error)
		{
			_error.AppendLine(string.Format(string.Format("  /{{0,-{0}}}{{1}}", _argumentLength), argument, error));
		}
		/// <summary>
		/// Returns the live buffer rather than a copy, so later appends also show up in it.
		/// </summary>
		public virtual StringBuilder DisplayError()
		{
			return _error;
		}
		public abstract string DisplayHelp();
		#endregion

		#region Protected Internal
		protected internal string DisplayHelp(string title)
		{
			var help = new StringBuilder();

			help.AppendLine();
			help.AppendLine(title);
			help.AppendLine();
			help.Append(_executingAssemblyName);

			// Keys the tree by "" for top-level switches and by each parent's Name for that
			// parent's children.
			var tree = ArgumentTreeOrderedByLevelsAndRequiredAndName(_argumentList);

			help.AppendLine(CreateGroupedArgumentsList(tree, string.Empty));
			help.AppendLine(CreateDescribedArgumentsList(_argumentList, _argumentLength, _maxTextWidth));

			help.AppendLine();
			help.AppendLine("  If a parameter value contains spaces then surround them with quotes.");
			help.AppendLine();

			return help.ToString();
		}
		#endregion

		#region Private
		private static List<IGrouping<bool, Argument>> ArgumentsOrderedByRequiredAndName(List<Argument> argumentList, Argument parent)
		{
			return argumentList.Where(par => par.Parent == parent)
								.OrderByDescending(par => par.Required)
								.ThenBy(par => par.Name)
								.GroupBy(par => par.Required)
								.ToList();
		}
		private static List<IGrouping<bool, Argument>> ArgumentsOrderedByRequiredAndName(List<Argument> argumentList)
		{
			return argumentList.OrderByDescending(par => par.Required)
								.ThenBy(par => par.Name)
								.GroupBy(par => par.Required)
								.ToList();
		}
		private static Dictionary<string, List<IGrouping<bool, Argument>>> ArgumentTreeOrderedByLevelsAndRequiredAndName(List<Argument> argumentList)
		{
			var tree = new Dictionary<string, List<IGrouping<bool, Argument>>>();

			tree.Add(string.Empty, ArgumentsOrderedByRequiredAndName(argumentList, null));

			var parents = argumentList.Where(x => x.Parent != null)
										.Select(x => x.Parent)
										.Distinct();

			foreach (var parent in parents)
			{
				tree.Add(parent.Name, ArgumentsOrderedByRequiredAndName(argumentList, parent));
			}

			return tree;
		}
		private static string CreateGroupedArgumentsList(Dictionary<string, List<IGrouping<bool, Argument>>> argumentTree, string parentKey)
		{
			var helpbuilder = new StringBuilder();

			foreach (var groupedArgument in argumentTree[parentKey])
			{
				foreach (var argument in groupedArgument)
				{
					// Optional switches are wrapped in brackets; required ones stand bare.
					string open = groupedArgument.Key ? string.Empty : "[";
					string close = groupedArgument.Key ? string.Empty : "]";
					string children;

					if (argumentTree.ContainsKey(argument.Name))
					{
						// Children are rendered inside the parent's entry, so a required /in with
						// an optional child /a becomes " /in <[/a]>".
						children = CreateGroupedArgumentsList(argumentTree, argument.Name).TrimEnd();
					}
					else
					{
						children = string.Empty;
					}

					helpbuilder.Append(string.Format(" {0}/{1}{2}{3}", open, argument.Name, children, close));
				}
			}

			if (helpbuilder.Length > 0)
			{
				if (parentKey != string.Empty)
				{
					// Index 1 skips the leading space of the first entry, so "<" sits directly
					// before it.
					helpbuilder.Insert(1, "<");
					helpbuilder.Append(">");
				}

				return helpbuilder.ToString();
			}
			return string.Empty;
		}
		private static string CreateDescribedArgumentsList(List<Argument> arguments, int argumentLength, int maxTextWidth)
		{
			var helpbuilder = new StringBuilder();

			// Lists every switch flat, children included, first under a Required heading and then
			// an Optional one, each sorted by name.
			foreach (var groupedArgument in ArgumentsOrderedByRequiredAndName(arguments))
			{
				helpbuilder.AppendLine();
				helpbuilder.AppendLine(string.Format("  - {0} arguments", groupedArgument.Key ? "Required" : "Optional"));


				foreach (var argument in groupedArgument)
				{
					var text = string.Format(string.Format("  /{{0,-{0}}}", argumentLength), argument.Name);

					// When names came through AddArgument, text is argumentLength + 3 characters
					// wide, so this wraps once the description no longer fits beside the name
					// column.
					if ((text.Length + argument.Description.Length) > maxTextWidth)
					{
						var indenter = string.Format(string.Format("{{0,{0}}}", argumentLength + 3), string.Empty);
						// Chunks are cut at a fixed width, not at word breaks: with maxTextWidth
						// 80 and argumentLength 10, width is 66 and continuation lines are
						// indented 13 spaces, so a 150-character description prints as 66, 66 and
						// 18 characters.
						var width = maxTextWidth - argumentLength - 4;

						helpbuilder.AppendLine(string.Format("{0}{1}", text, argument.Description.Substring(0, width)));

						var start = width;

						while (start < argument.Description.Length)
						{
							if (start + width < argument.Description.Length)
							{
								helpbuilder.AppendLine(string.Format("{0}{1}", indenter, argument.Description.Substring(start, width)));
							}
							else
							{
								helpbuilder.AppendLine(string.Format("{0}{1}", indenter, argument.Description.Substring(start)));
							}
							start += width;
						}
					}
					else
					{
						helpbuilder.AppendLine(string.Format("{0}{1}", text, argument.Description));
					}
				}
			}
			return helpbuilder.ToString();
		}
		#endregion
		#endregion
	}
}
