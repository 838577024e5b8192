using System;
using System.ComponentModel;
using System.IO;
using Britelio.Comparison;
using Britelio.Console;

namespace SortFiles
{
	/// <summary>
	/// Example of the Britelio library: lists the files of a folder sorted by one of their
	/// properties, e.g. SortFiles /dir=. /sort=Length /desc
	/// </summary>
	public class FileArguments : Arguments
	{
		public FileArguments(string[] args)
			: base(args, 80)
		{
			var sort = new Argument("sort", "The file property to sort by: Name, Extension, Length, CreationTime or LastWriteTime. Name when not given.");

			AddArgument(new Argument("dir", "The folder whose files are listed.", true));
			AddArgument(sort);
			AddArgument(sort.AddChildArgument(new Argument("desc", "Sorts in descending order.")));
		}

		public override bool IsValid()
		{
			var valid = base.IsValid();

			if (valid && !IsHelpRequested() && !Directory.Exists(this["dir"]))
			{
				AppendError("dir", "The folder does not exist.");
				valid = false;
			}
			return valid;
		}

		public override string DisplayHelp()
		{
			return DisplayHelp("Lists the files of a folder, sorted by one of their properties.");
		}
	}

	public class FileComparer : ListItemComparer<FileInfo>
	{
	}

	public static class Program
	{
		public static int Main(string[] args)
		{
			var arguments = new FileArguments(args);

			if (arguments.IsHelpRequested())
			{
				Console.Write(arguments.DisplayHelp());
				return 0;
			}

			if (!arguments.IsValid())
			{
				Console.Write(arguments.DisplayError());
				return 1;
			}

			var comparer = new FileComparer
			{
				SortBy = arguments["sort"] ?? "Name",
				SortDirection = arguments["desc"] != null ? ListSortDirection.Descending : ListSortDirection.Ascending
			};
			var files = new DirectoryInfo(arguments["dir"]).GetFiles();

			Array.Sort(files, comparer);

			foreach (var file in files)
				Console.WriteLine("{0,-40} {1,12} {2:yyyy-MM-dd HH:mm}", file.Name, file.Length, file.LastWriteTime);

			return 0;
		}
	}
}
