/*
 * Checks the CRM dropdown routes over HTTP. Rows are seeded straight into the database or posted
 * to the create route, then read back through the per-entity and per-field list routes. Every
 * label or field name carries a fresh key, so rows from other tests are filtered out before
 * comparing. The second test must run its calls in order, because the record numbers read after
 * creation drive the reorder, edit and status calls.
 */
using EntityModel.Models;
using Newtonsoft.Json.Linq;
using Tests.Support;
using Xunit;

namespace Tests.Api
{
    /// <summary>The CRM dropdown lists: the per-entity lists, one field's list, and their upkeep.</summary>
    public class CrmDropdownListTests
    {
        private const string Base = "V22/Api/CrmDropdownList/";

        /// <summary>
        /// Builds a row for direct insertion. Sorting number and active flag default to 1, and
        /// active 0 marks a switched-off option.
        /// </summary>
        private static Crmdropdownlist Option(string entity, string field, string label, int sort = 1, short active = 1) =>
            new Crmdropdownlist { Entitytype = entity, Fieldname = field, Label = label, Sortingnumber = sort, Isactive = active };

        /// <summary>
        /// Keeps labels in response order and drops nulls and any label not ending with this test's
        /// key, so rows from other tests never reach the comparison.
        /// </summary>
        private static List<string> Labels(JToken list, string key) =>
            list.Select(o => (string)o["label"]).Where(l => l != null && l.EndsWith(key)).ToList();

        [Fact]
        public async Task Entity_lists_gather_their_fields_in_order_and_by_active_state()
        {
            var key = TestApi.NewKey(" K");
            // Some rows pair an entity with another entity's field name, such as Lead with Deal
            // Source or Deal with Task Priority, to show which lists match on field and which on
            // entity.
            TestApi.Insert(
                Option("Lead", "Lead Source", "source" + key), Option("Lead", "Lead Stage", "stage" + key),
                Option("Lead", "Lead Industry", "idle industry" + key, active: 0),
                Option("Deal", "Deal Status", "deal status" + key), Option("Lead", "Deal Source", "lead row" + key),
                Option("Task", "Task Status", "task status" + key, 2), Option("Task", "Task Subject", "task subject" + key, 3),
                Option("Activity", "Meeting Completion", "meeting done" + key), Option("Deal", "Task Priority", "deal task" + key),
                Option("Call", "Call Result", "call result" + key));
            var client = TestApi.Client(TestApi.User().AuthToken);

            // The last path segment is a comma list of active states. With true, the inactive
            // industry row drops out, and the Lead-entity Deal Source row is also left out.
            Assert.Equal(new[] { "stage" + key, "source" + key }, Labels(await client.GetJson(Base + "GetDropdownValuesForLeadEntity/true"), key));
            Assert.Equal(new[] { "stage" + key, "source" + key, "idle industry" + key }, Labels(await client.GetJson(Base + "GetDropdownValuesForLeadEntity/true,false"), key));
            Assert.Equal(new[] { "idle industry" + key }, Labels(await client.GetJson(Base + "GetDropdownValuesForLeadEntity/false"), key));
            // Neither the Lead-entity Deal Source row nor the Deal-entity Task Priority row
            // appears here.
            Assert.Equal(new[] { "deal status" + key }, Labels(await client.GetJson(Base + "GetDropdownValuesForDealEntity/true"), key));
            // The Deal-entity Task Priority row is included, so this list matches on field name.
            // Task Subject comes first although its sorting number, 3, is above Task Status's 2.
            Assert.Equal(new[] { "task subject" + key, "task status" + key, "deal task" + key }, Labels(await client.GetJson(Base + "GetDropdownValuesForTaskEntity/true"), key));
            // Gathers task, call and meeting fields from rows of three entity types.
            Assert.Equal(new[] { "task subject" + key, "task status" + key, "call result" + key, "meeting done" + key }, Labels(await client.GetJson(Base + "GetDropdownValuesForActivityEntity/true"), key));
            Assert.Equal(new[] { "call result" + key }, Labels(await client.GetJson(Base + "GetDropdownValuesForCallEntity/true"), key));
        }

        [Fact]
        public async Task Options_are_created_edited_switched_off_and_resorted()
        {
            var field = TestApi.NewKey("Field ");
            var client = TestApi.Client(TestApi.User().AuthToken);
            // {0} takes the active-state list. The field name holds a space, so it is escaped for
            // the path.
            var list = "GetDropdownListForEntityFieldName/{0}/Lead/" + Uri.EscapeDataString(field);

            await client.PostJson(Base + "create/", new { entitytype = "Lead", fieldname = field, label = "Hot", isactive = 1, sortingnumber = 9 });
            await client.PostJson(Base + "create/", new { entitytype = "Lead", fieldname = field, label = "Cold", isactive = 1 });
            var created = await client.GetJson(Base + string.Format(list, "true"));
            // Both options come back with sorting number 1, so the 9 sent with Hot is not kept.
            Assert.Equal(new[] { 1, 1 }, created.Select(o => (int)o["sortingnumber"]));
            int hot = (int)created.Single(o => (string)o["label"] == "Hot")["recno"], cold = (int)created.Single(o => (string)o["label"] == "Cold")["recno"];

            // The body is only the record numbers in the wanted order, and Cold then lists ahead
            // of Hot.
            await client.PostJson(Base + "updateSortOrder/", new[] { new { recno = cold }, new { recno = hot } });
            Assert.Equal(new[] { "Cold", "Hot" }, (await client.GetJson(Base + string.Format(list, "true,false"))).Select(o => (string)o["label"]));

            // Posting to create with an existing recno edits that option in place.
            await client.PostJson(Base + "create/", new { recno = hot, entitytype = "Lead", fieldname = field, label = "Very hot", isactive = 1, sortingnumber = 2, backgroundcolor = "red" });
            await client.PostJson(Base + $"ChangeStatus/{cold}/0");
            var active = (await client.GetJson(Base + string.Format(list, "true"))).Single();
            Assert.Equal(hot, (int)active["recno"]);
            Assert.Equal("Very hot", (string)active["label"]);
            Assert.Equal("red", (string)active["backgroundcolor"]);
            Assert.Equal(cold, (int)(await client.GetJson(Base + string.Format(list, "false"))).Single()["recno"]);
            // The same field under entity Deal has no options, so the list is scoped by entity as
            // well as by field.
            Assert.Empty(await client.GetJson(Base + "GetDropdownListForEntityFieldName/true/Deal/" + Uri.EscapeDataString(field)));
        }
    }
}
