/*
 * Unit tests for three helpers outside the screens. ScriptGenerator builds parameterised INSERT
 * and UPDATE commands from an object's properties, and StringBinder fills a url built from
 * BindParameter values with named value dictionaries. Filter and GroupFilter run a handler after a
 * delay and publish its result. The filter tests await a TaskCompletionSource set from the publish
 * event, with a five-second limit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Replicator;
using TELNORO.Common.Utilities.Service;
using Xunit;

namespace InspectionAndroid.Tests
{
    public class UtilitiesTests
    {
        /// <summary>
        /// The class name and the property order are what the generated SQL uses, as the expected
        /// strings show.
        /// </summary>
        public class Row
        {
            public string ID { get; set; }
            public string NAME { get; set; }
            public int COUNT { get; set; }
        }

        [Fact]
        public void ScriptGenerator_MakesInsertAndUpdateCommandsWithTheirParameters()
        {
            Row row = new Row { ID = "A1", NAME = "Deck", COUNT = 3 };

            ScriptCommand insert = ScriptGenerator.Prepare(row).ToInsertCommand();
            // The table is named after the class, and the columns and parameters follow the
            // property order.
            Assert.Equal("INSERT INTO Row (ID, NAME, COUNT) VALUES (@ID, @NAME, @COUNT)", insert.Command);
            Assert.Equal(new object[] { "A1", "Deck", 3 }, insert.Parameters.Select(x => x.Value));

            // SetPK moves ID into the WHERE clause. Its parameter comes first in the list even
            // though it comes last in the SQL.
            ScriptCommand update = ScriptGenerator.Prepare(row).SetPK("ID").ToUpdateCommand();
            Assert.Equal("UPDATE Row SET NAME = @NAME, COUNT = @COUNT WHERE ID = @ID", update.Command);
            Assert.Equal(new[] { "@ID", "@NAME", "@COUNT" }, update.Parameters.Select(x => x.Key));
        }

        [Fact]
        public void StringBinder_FillsAUrlTemplateThroughBindParameters()
        {
            BindParameter vessel = new BindParameter("GlobalEnvironment", "VesselId");
            BindParameter since = new BindParameter("GlobalEnvironment", "LastSyncDate", "yyyyMMddHHmmss");
            StringBinder binder = new StringBinder
            {
                { "GlobalEnvironment", new Dictionary<string, object> { { "VesselId", "V01" }, { "LastSyncDate", new DateTime(2024, 5, 1, 10, 20, 30) } } }
            };

            // VesselId is put in as it is, and LastSyncDate is written with its format string as
            // fourteen digits.
            Assert.Equal("api/v2.0/get/reportmain/V01/20240501102030", binder.Replace($"api/v2.0/get/reportmain/{vessel}/{since}"));
        }

        [Fact]
        public async Task Filter_PublishesTheLastConstraintsResultAfterItsDelay()
        {
            TaskCompletionSource<DataFilterEventArgs> published = new TaskCompletionSource<DataFilterEventArgs>();
            // The filter waits 200 ms after a call before it runs.
            Filter filter = new Filter(200);
            filter.OnPerformFilter += (s, e) => new[] { "deck", "engine", "bridge" }.Where(x => x.Contains((string)e.Constraint)).ToArray();
            filter.OnPublishResult += (s, e) => published.TrySetResult(e);

            // Two calls within the delay: at 100 ms nothing has been published, and only the later
            // constraint is filtered. Of the three words, only engine contains en.
            filter.InvokeFilterWithInterval("e");
            filter.InvokeFilterWithInterval("en");
            await Task.Delay(100);
            Assert.False(published.Task.IsCompleted);
            DataFilterEventArgs result = await published.Task.WaitAsync(TimeSpan.FromSeconds(5));

            Assert.Equal("en", result.Constraint);
            Assert.Equal(new[] { "engine" }, result.Result);
        }

        [Fact]
        public async Task GroupFilter_PublishesAResultPerKey()
        {
            TaskCompletionSource<GroupFilterEventArgs<string>> published = new TaskCompletionSource<GroupFilterEventArgs<string>>();
            GroupFilter<string> filter = new GroupFilter<string>(100);
            filter.OnPerformFilter += (s, e) => ((string)e.Constraint).ToUpper();
            filter.OnPublishResult += (s, e) => published.TrySetResult(e);

            // TrySetResult keeps only the first publish, so the test expects none from the null
            // call and awaits the result for rotterdam under the key port, 300 ms later.
            filter.InvokeFilterWithInterval("port", null);
            await Task.Delay(300);
            filter.InvokeFilterWithInterval("port", "rotterdam");
            GroupFilterEventArgs<string> result = await published.Task.WaitAsync(TimeSpan.FromSeconds(5));

            Assert.Equal("port", result.Key);
            Assert.Equal("ROTTERDAM", result.Result);
        }
    }
}
