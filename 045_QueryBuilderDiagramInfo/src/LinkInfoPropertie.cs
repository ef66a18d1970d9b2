/*
 * Wraps a LinkInfo so its join operator and join type can be edited as properties, and shows both
 * ends of the link as "Table.Column" text. Each setter writes only when the value actually
 * changes, then notifies the diagram control, if one was given. Changing the join type also copies
 * the new type to each link in the source table's list that points to the same target table, and
 * redraws both ends of those links.
 */
using QB.Diagramming.Core;

namespace QueryBuilder.Diagram.Info
{
	public class LinkInfoPropertie
	{
		private LinkInfo Link;
		private IDiagramControl diagramControl;

		public LinkInfoPropertie(IDiagramControl ctl, LinkInfo info)
		{
			Link = info;
			diagramControl = ctl;
		}

		public string Operator
		{
			get 
			{
				return this.Link.Operator;
			}
			set 
			{
				if (this.Link.Operator != value)
				{
					this.Link.Operator = value;

					if (diagramControl != null)
					{
						diagramControl.NotifyOnJoinPropertyChanged();
					}
				}
			}
		}


		public enJoinType JoinType
		{
			get 
			{
				return this.Link.JoinType;
			}
			set 
			{
				if (this.Link.JoinType != value)
				{
					this.Link.JoinType = value;

					foreach (LinkInfo info in this.Link.From.Parent.Links)
					{
						if (info.ToTableCode == this.Link.ToTableCode)
						{
						 	info.JoinType = value;

							try
							{
								// Redraw errors are swallowed so the remaining matching links
								// still get the new join type.
								info.From.Parent.Shape.UpdateLinks();
								info.To.Parent.Shape.UpdateLinks();
							}
							catch (System.Exception ) {}
						}
					}

					if (diagramControl != null)
					{
						diagramControl.NotifyOnJoinPropertyChanged();
					}
				}
			}
		}


		public string From
		{
			get 
			{
				return string.Format("{0}.{1}", this.Link.From.Parent.Name, this.Link.From.Name);
			}
		}

		public string To
		{
			get 
			{
				return string.Format("{0}.{1}", this.Link.To.Parent.Name, this.Link.To.Name);
			}
		}
	}
}
