/*
 * Base for a whole query. It owns a Restriction, sends edits to the restriction query to the
 * subclass's Restriction_QueryChanged, and rolls restriction errors into MainDataStatus.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using Teldetix.Contracts.Questions;

namespace Teldetix.Ntable.MainWizard
{
	abstract class Query_Base : BaseModel
	{
		public Restriction Restriction { get; }
		public abstract QuerySkeleton Skeleton { get; }

		protected Query_Base(IMainWizardEngine mainWizardEngine) : base(mainWizardEngine)
		{
			Restriction = new Restriction(mainWizardEngine);
			Restriction.Query.ValueChanged += Restriction_QueryChanged;
			MainDataStatus.AddSubStatus(Restriction.MainDataStatus);
		}

		public abstract void Recalculate();
		
		protected abstract void Restriction_QueryChanged(string newValue);

		public abstract void SkipWarnings();
	}
}
