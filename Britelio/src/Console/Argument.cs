/*
 * Describes one command-line switch: its name, help text, whether it must be given and,
 * optionally, the parent switch it belongs under.
 */
namespace Britelio.Console
{
	public class Argument
	{
		public string Name
		{
			get;
			set;
		}
		public string Description
		{
			get;
			set;
		}
		public bool Required
		{
			get;
			set;
		}


		public Argument Parent
		{
			get;
			private set;
		}
		public Argument AddChildArgument(Argument argument)
		{
			// Returns the child so it can be registered in the same expression.
			argument.Parent = this;
			return argument;
		}
		
		
		public Argument(string name, string description)
			: this(name, description, false)
		{

		}
		public Argument(string name, string description, bool required)
		{
			Name = name;
			Description = description;
			Required = required;
		}

		
	}
}
