/*
 * Runs warranty lookups against a local HTTP server that serves assets from a JSON file, then
 * filters and exports them or checks the error file. StartApi must come first in each test. It
 * picks a free port, starts the server, sets the static WarrantyClient base address and creates
 * the API that writes rejected tags to errors.csv.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Torritix.Asimov.Warranty.Client;
using Torritix.Command.Warranty.Api;
using WarrantyApiServer;
using Xunit;

namespace Warranty.Tests
{
    /// <summary>
    /// Retrieval, filter and export as DcwCli joins them (DcwApi over DcwClient over
    /// WarrantyClient), with the API stand-in on a free loopback port.
    /// </summary>
    public class WarrantyApiTests : IDisposable
    {
        /// <summary>
        /// ACT0001 has one entitlement ending far ahead and one that has ended, while EXP0002 has
        /// only an ended one. The third tag in Tags is not in this data.
        /// </summary>
        private const string Assets = @"[
 {""serviceTag"":""ACT0001"",""orderBuid"":11,""productId"":""laptop-14"",""countryCode"":""US"",""invalid"":false,""entitlements"":[
   {""itemNumber"":""A-1"",""startDate"":""2024-01-01T00:00:00Z"",""endDate"":""2099-01-01T00:00:00Z"",""serviceLevelDescription"":""Onsite""},
   {""itemNumber"":""A-2"",""startDate"":""2020-01-01T00:00:00Z"",""endDate"":""2021-01-01T00:00:00Z"",""serviceLevelDescription"":""Mail-in""}]},
 {""serviceTag"":""EXP0002"",""orderBuid"":11,""productId"":""desktop"",""countryCode"":""GB"",""invalid"":false,""entitlements"":[
   {""itemNumber"":""E-1"",""startDate"":""2015-01-01T00:00:00Z"",""endDate"":""2018-01-01T00:00:00Z"",""serviceLevelDescription"":""Onsite""}]}]";

        private static readonly string[] Tags = { "ACT0001", "EXP0002", "ZZZ9999" };
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "warranty-tests-" + Guid.NewGuid().ToString("N"));
        private AssetEntitlementServer _server;

        public WarrantyApiTests()
        {
            Directory.CreateDirectory(_folder);
            File.WriteAllText(Path.Combine(_folder, "assets.json"), Assets);
        }

        public void Dispose()
        {
            // Null when a test failed before StartApi ran.
            _server?.Dispose();
            Directory.Delete(_folder, true);
        }

        private string ErrorFile => Path.Combine(_folder, "errors.csv");

        private DcwApi StartApi(int tokenLifetimeSeconds = 3600)
        {
            // Port 0 lets the system choose a free port; the listener stops at once so the server
            // can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            _server = new AssetEntitlementServer(port, Path.Combine(_folder, "assets.json"), TimeSpan.FromSeconds(tokenLifetimeSeconds));
            _server.Start();
            WarrantyClient.BaseAddress = "http://127.0.0.1:" + port;
            return DcwApi.CreateProductionApi(ErrorFile, 10);
        }

        [Fact]
        public void ActiveFilterExportsOnlyTheLiveEntitlements()
        {
            var api = StartApi();
            var warranty = api.GetWarranty(Tags);
            warranty.Assets = new ActiveWarrantyFilter().Filter(warranty.Assets);
            var csv = Path.Combine(_folder, "out.csv");
            api.ExportWarrantyCsv(warranty, csv);

            // Skip(1) drops the header row; fields are quoted, with the service tag in column 0
            // and the item number in column 7.
            var rows = File.ReadAllLines(csv).Skip(1).Select(l => l.Split(',')).ToList();
            // Only A-1 is live, so EXP0002 and A-2 leave no rows.
            Assert.Single(rows);
            Assert.Equal("\"ACT0001\"", rows[0][0]);
            Assert.Equal("\"A-1\"", rows[0][7]);
        }

        [Fact]
        public void TagTheApiMarksInvalidGoesToTheErrorFile()
        {
            var warranty = StartApi().GetWarranty(Tags);

            Assert.Equal(new[] { "ACT0001", "EXP0002" }, warranty.Assets.Select(a => a.ServiceTag).OrderBy(t => t));
            // The error file holds a quoted header and one row for the tag missing from the served
            // data; the two known tags come back as assets.
            Assert.Equal(new[] { "\"Error message\",\"ServiceTag\"", "\"Invalid ServiceTag\",\"ZZZ9999\"" }, File.ReadAllLines(ErrorFile));
        }

        [Fact]
        public void ExpiredTokenIsReplacedAndTheBatchStillAnswered()
        {
            // A one-second token lifetime and a 1.5-second sleep make sure the first token has
            // expired before the request.
            var api = StartApi(tokenLifetimeSeconds: 1);
            Thread.Sleep(1500);

            var warranty = api.GetWarranty(Tags);

            // Two tokens issued and both assets returned show that the expired token was replaced
            // and the batch was still answered.
            Assert.Equal(2, _server.TokensIssued);
            Assert.Equal(2, warranty.Assets.Count);
        }
    }
}
