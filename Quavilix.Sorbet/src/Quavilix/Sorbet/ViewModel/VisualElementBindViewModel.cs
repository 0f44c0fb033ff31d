/*
 * Read-only view model over a VisualElementBind. Its properties read straight from the model, its
 * virtual setters are empty so assignments have no effect, and the Is…ActionType flags report
 * which action the bind holds.
 */
using System;
using Mango.Domain.Xml;
using Quavilix.Sorbet.Service.Interfaces;

namespace Quavilix.Sorbet.ViewModel
{
    public class VisualElementBindViewModel : ExtendedViewModelBase
    {
        private readonly VisualElementViewModel _visualElementViewModel;

        public VisualElementBind VisualElementBind { get; }

        public VisualElementBindViewModel(VisualElementBind visualElementBind,
                                        VisualElementViewModel visualElementViewModel,
                                        IAggregateService aggregateService)
          : base(aggregateService)
        {
            VisualElementBind = visualElementBind;
            _visualElementViewModel = visualElementViewModel;
        }

        public virtual Guid VisualElementXmlId
        {
            get { return VisualElementBind.VisualElementXmlId; }
            // Assignments are discarded here, and VisualElementBindEditViewModel overrides these
            // setters to store the value and update the model service.
            set { }
        }

        public virtual string Match
        {
            get { return VisualElementBind.Match; }
            set { }
        }

        /// <summary>
        /// Each flag compares the model's Action directly, so it reflects the stored value even if
        /// a subclass overrides ActionType.
        /// </summary>
        public bool IsVisibleActionType => VisualElementBind.Action == ActionType.Visible;

        public bool IsHiddenActionType => VisualElementBind.Action == ActionType.Hidden;

        public bool IsGoneActionType => VisualElementBind.Action == ActionType.Gone;

        public bool IsCheckActionType => VisualElementBind.Action == ActionType.Check;

        public bool IsUncheckActionType => VisualElementBind.Action == ActionType.Uncheck;

        public virtual ActionType ActionType
        {
            get { return VisualElementBind.Action; }
            set { }
        }

        public virtual Guid SourceVisualElementXmlId
        {
            get { return VisualElementBind.SourceVisualElementXmlId; }
            set { }
        }
    }
}
