using System.Windows;

namespace PortfolioManager.UI.AttachedProperty
{
    /// <summary>
    /// Copies one style into another for CompoundStyle: the styles it is based on first, then its
    /// own setters, triggers and resources, so its own entries come after (and win over) those it
    /// inherits.
    /// </summary>
    public static class StyleMerger
    {
        public static void DoMerge(Style target, Style source)
        {
            if (source.BasedOn != null)
            {
                DoMerge(target, source.BasedOn);
            }

            foreach (SetterBase setter in source.Setters)
            {
                target.Setters.Add(setter);
            }

            foreach (TriggerBase trigger in source.Triggers)
            {
                target.Triggers.Add(trigger);
            }

            // A later style's resource replaces an earlier one under the same key.
            foreach (object key in source.Resources.Keys)
            {
                target.Resources[key] = source.Resources[key];
            }
        }
    }
}
