/*
 * Plain in-memory types for checklist views. CHECKLIST carries a row's text, order and counts.
 * CHECKLIST_FILTER turns its switches into one predicate over CHECKLIST_ITEM. ToDelegate reads the
 * switches once and sorts them into three groups. Each group ORs its set switches and drops out
 * when none is set, and the groups are then ANDed. The result keeps no link to later switch
 * changes, so call it again after editing them.
 */
#region usings

using System;
using System.Linq;

#endregion

namespace TELNORO.Mobile.Inspection.Models
{
  public class CHECKLIST
  {
    public string   PARENT_RECID      { get; set; }
    public string   REC_ID            { get; set; }
    public string   DESCRIPTION       { get; set; }
    public string   EXTRA_DESCRIPTION { get; set; }
    public decimal  SEQ_NUMBER        { get; set; }
    
    public int      DONEITEM_COUNT        { get; set; }
    public int      ITEM_COUNT            { get; set; }

    public CHECKLIST()
    {
    }

    /// <summary>
    /// Without an extra_description, EXTRA_DESCRIPTION copies description, so both texts are set.
    /// Ids and counts stay at their defaults.
    /// </summary>
    public CHECKLIST(decimal sequence, string description, string extra_description = null)
    {
      SEQ_NUMBER        = sequence;
      DESCRIPTION       = description;
      EXTRA_DESCRIPTION = extra_description ?? description;
    }
  }

  public class CHECKLIST_FILTER
  {
    public bool COMPLIANCE       { get; set; }
    public bool NOT_APPLICABLE   { get; set; }
    public bool NON_CONFORMITY   { get; set; }
    public bool OBSERVATION      { get; set; }
    public bool DEFICIENCY       { get; set; }
    public bool NOT_SEEN                     { get; set; }

    public bool COMPLETED                    { get; set; }
    public bool NOT_COMPLETED                { get; set; }

    public bool HIGH_PRIORITY                { get; set; }
    public bool WITH_ATTACHMENT              { get; set; }
    public bool WITHOUT_ATTACHMENT           { get; set; }
    public bool SYNCED                       { get; set; }
    public bool NOT_SYNCED                   { get; set; }
    public Func<CHECKLIST_ITEM, bool> ToDelegate()
    {
      var all = new[]
                {
                  COMPLIANCE
                , NOT_APPLICABLE
                , NON_CONFORMITY
                , OBSERVATION
                , DEFICIENCY
                , NOT_SEEN
                };

      var filter_delegates = new System.Collections.Generic.List<Func<CHECKLIST_ITEM, bool>>();
      {
        // Holds the index in all of each set switch, in order. For example, COMPLIANCE and
        // DEFICIENCY give [0, 4], which matches items whose INPUT_CATEGORY_INDEX is 0 or 4.
        var _completion_filter = all.Select((x, i) => x ? i : -1).Where(x => x != -1).ToArray();

        var completion_filter = new System.Collections.Generic.List<Func<CHECKLIST_ITEM, bool>>();

        // COMPLETED counts only when no category switch is set, and then any index but -1 passes.
        // When categories are set, they alone decide, and NOT_COMPLETED may still add items at -1.
        if (COMPLETED && _completion_filter.Length == 0)
          completion_filter.Add(x => x.INPUT_CATEGORY_INDEX != -1);
        else if (_completion_filter.Length != 0)
          completion_filter.Add(x => _completion_filter.Any(v => x.INPUT_CATEGORY_INDEX == v));

        if (NOT_COMPLETED)
          completion_filter.Add(x => x.INPUT_CATEGORY_INDEX == -1);

        if (completion_filter.Count != 0)
          filter_delegates.Add(x => completion_filter.Any(v => v(x)));
      }

      {
        var section_2 = new System.Collections.Generic.List<Func<CHECKLIST_ITEM, bool>>();

        // With both WITH_ATTACHMENT and WITHOUT_ATTACHMENT set, every item passes this group,
        // since the group is an OR.
        if (WITH_ATTACHMENT)
          section_2.Add(x => x.DOCUMENT_MANAGER.Document.Count != 0);

        if (WITHOUT_ATTACHMENT)
          section_2.Add(x => x.DOCUMENT_MANAGER.Document.Count == 0);

        if (section_2.Count != 0)
          filter_delegates.Add(x => section_2.Any(v => v(x)));
      }

      {
        var section_3 = new System.Collections.Generic.List<Func<CHECKLIST_ITEM, bool>>();

        if (HIGH_PRIORITY)
          section_3.Add(x => x.PRIORITY_STATUS == "87");

        if (SYNCED)
          section_3.Add(x => x.IS_TRANSFER == -1);

        if (NOT_SYNCED)
          section_3.Add(x => x.IS_TRANSFER == 0);

        if (section_3.Count != 0)
          filter_delegates.Add(x => section_3.Any(v => v(x)));
      }

      // With no group active, every item passes. Otherwise an item must satisfy each active group.
      if (filter_delegates.Count == 0)
        return _ => true;
      else
        return x => filter_delegates.All(v => v(x));
    }
  }
}
