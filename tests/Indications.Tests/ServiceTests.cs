/*
 * Exercises the shared running service through the same API calls the GUI makes, then checks the
 * outcome in the API, in the indications database file, or on the device itself. The service does
 * its work in the background, so most tests queue an operation and then poll with WaitFor or
 * WaitForStatus. WaitFor needs a reference type, so boolean checks return a marker string or null.
 * Each test uses its own subscription names and hosts. Tests that change global settings or leave
 * retries pending restore them in finally blocks, because later tests see the same service and
 * settings.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using AmtDevice;
using Intel.Manageability.Events;
using Torritix.Command.vProOutOfBand.Indications.API;
using Xunit;

namespace Indications.Tests
{
    /// <summary>
    /// The service's jobs against the one running service; each test uses devices and names of its own.
    /// </summary>
    public class ServiceTests : IClassFixture<ServiceFixture>
    {
        /// <summary>
        /// The one fixture instance xUnit shares across every test in this class.
        /// </summary>
        private readonly ServiceFixture f;

        public ServiceTests(ServiceFixture fixture)
        {
            f = fixture;
        }

        [Fact]
        public void AQueuedClientIsSubscribedOnTheDeviceAndUnsubscribedAgain()
        {
            f.Subscribe("Lab", "amt-pc1.lab.test");
            f.WaitForStatus("Lab", StatusTypes.Success);
            // The device must hold exactly one subscription, pointing at the loopback listener on
            // the configured port, with filter value 2 and this host as sender.
            Subscription subscription = ServiceFixture.DeviceSubscriptions("amt-pc1.lab.test").Single();
            Assert.Equal("http://127.0.0.1:" + f.Api.GetGlobalSettings().ListenerPort, subscription.ListenerAddress);
            Assert.Equal(2, (int)subscription.Filter);
            Assert.Equal("amt-pc1.lab.test", subscription.Sender);

            Assert.True(f.Api.PerformSubscriptionOperation("Lab", OperationTypes.Unsubscribe));
            // Unsubscribing rewrites the same status rows; the wait ends once all of them read
            // Unsubscribe with Success, and then the device must hold no subscription.
            ServiceFixture.WaitFor(() => f.Api.GetAllStatusesBySubscription("Lab").All(s => s.Operation == OperationTypes.Unsubscribe && s.Status == StatusTypes.Success) ? "done" : null);
            Assert.Empty(ServiceFixture.DeviceSubscriptions("amt-pc1.lab.test"));
        }

        [Fact]
        public void AnEventPushedByASubscribedDeviceIsStored()
        {
            f.Subscribe("Events", "amt-pc2.lab.test");
            f.WaitForStatus("Events", StatusTypes.Success);
            var time = new DateTime(2024, 5, 1, 10, 30, 0, DateTimeKind.Utc);
            Assert.Equal(1, DeviceEvents.Push("amt-pc2.lab.test", "iAMT0005", "Chassis intrusion", 8, time));

            // GetEvents returns null until the event is stored, so ?.Single() keeps WaitFor
            // polling. The stored row must keep the pushed description and UTC timestamp and carry
            // the alert type and severity the service gives it.
            EventObject stored = ServiceFixture.WaitFor(() => f.Api.GetEvents("iAMT0005", "amt-pc2.lab.test")?.Single());
            Assert.Equal("Chassis intrusion", stored.Description);
            Assert.Equal(EventAlertTypes.Security, stored.AlertType);
            Assert.Equal(EventSeverityTypes.Information, stored.Severity);
            Assert.Equal(time, stored.TimeStamp);
        }

        [Fact]
        public void PurgeRemovesEventsPastTheDaysAndRowsRetained()
        {
            // Four events, all stamped now, from a host no test subscribes.
            for (int i = 1; i <= 4; i++)
            {
                Assert.True(f.Api.AddEvent("amt-pc9.lab.test", "PURGE" + i, "event " + i, DateTime.Now, 1, 2));
            }
            using (var connection = new SqlCeConnection("Data Source=" + Path.Combine(f.Root, "db", "Indications.sdf")))
            {
                connection.Open();
                // Backdates only PURGE1 by 31 days, so the age-based purge removes it and leaves
                // PURGE2 to PURGE4.
                var age = new SqlCeCommand("UPDATE Events SET AddedOn = DATEADD(day, -31, AddedOn) WHERE MessageId = 'PURGE1'", connection);
                Assert.Equal(1, age.ExecuteNonQuery());
            }

            // Calls the purge timer handler directly instead of waiting for the timer to fire.
            f.Service.OnWaitForPurgeEventsTimer(null, null);
            Assert.Null(f.Api.GetEvents("PURGE1"));
            Assert.NotNull(f.Api.GetEvents("PURGE2"));

            // RetentionRows applies to the whole Events table, so after this purge only the two
            // most recently added rows remain, PURGE3 and PURGE4, whatever other tests stored
            // earlier.
            f.ChangeSettings(s => s.RetentionRows = 2);
            try
            {
                f.Service.OnWaitForPurgeEventsTimer(null, null);
                Assert.Equal(new[] { "PURGE3", "PURGE4" }, f.Api.GetEvents().Select(e => e.MessageId));
            }
            finally
            {
                // Puts back a large row limit so events stored by later tests are not purged by
                // row count.
                f.ChangeSettings(s => s.RetentionRows = 100000);
            }
        }

        [Fact]
        public void PagedEventsKeepToTheSenderAndMessageIdAsked()
        {
            // Six events in all: PAGE1 to PAGE3 from each of two senders.
            foreach (string sender in new[] { "amt-page1.lab.test", "amt-page2.lab.test" })
            {
                for (int i = 1; i <= 3; i++)
                {
                    Assert.True(f.Api.AddEvent(sender, "PAGE" + i, "page " + i, DateTime.Now, 1, 2));
                }
            }

            // Zero for the first two arguments asks for the first page; the page of two must hold
            // only events of the asked sender.
            List<EventObject> first = f.Api.GetEventsWithPaging(0, 0, 2, sender: "amt-page2.lab.test");
            Assert.Equal(new[] { "PAGE1", "PAGE2" }, first.Select(e => e.MessageId));
            Assert.All(first, e => Assert.Equal("amt-page2.lab.test", e.Sender));
            // The next page is requested with the EventIds of the first page's two events; only
            // PAGE3 of that sender is left for it.
            EventObject next = f.Api.GetEventsWithPaging(first[0].EventId, first[1].EventId, 2, sender: "amt-page2.lab.test").Single();
            Assert.Equal(("PAGE3", "amt-page2.lab.test"), (next.MessageId, next.Sender));
            // Filtering on message id and sender together, a page of five holds only the single
            // match.
            Assert.Equal("amt-page1.lab.test", f.Api.GetEventsWithPaging(0, 0, 5, "PAGE2", "amt-page1.lab.test").Single().Sender);
        }

        [Fact]
        public void ASubscriptionSavedWithAPolicyThatDoesNotExistKeepsItsStatuses()
        {
            f.Subscribe("Kept", "amt-kept.lab.test");
            try
            {
                // This host is not in the fixture's device list, so its subscribe attempt cannot
                // succeed and is left PendingRetry.
                f.WaitForStatus("Kept", StatusTypes.PendingRetry);
                // Saving with a policy that does not exist must be refused and must leave the
                // existing status row in place.
                Assert.False(f.Api.SaveSubscription(new SubscriptionObject { Name = "Kept", Policy = "Nowhere", Clients = new List<string> { "amt-kept.lab.test" } }));
                Assert.Single(f.Api.GetAllStatusesBySubscription("Kept"));
            }
            finally
            {
                // Saving the stored subscription unchanged clears its statuses, so no retry
                // against this host is left running.
                f.Api.SaveSubscription(f.Api.GetSubscriptionByName("Kept"));
            }
        }

        [Fact]
        public void AClientThatDoesNotAnswerIsLeftToRetry()
        {
            f.Subscribe("Gone", "amt-gone.lab.test");
            try
            {
                // After the first failed attempt, one retry is counted for today and no full day
                // of retries has passed.
                StatusObject status = f.WaitForStatus("Gone", StatusTypes.PendingRetry).Single();
                Assert.Equal(1, status.RetriesToday);
                Assert.Equal(0, status.DaysRetried);
            }
            finally
            {
                // saving the subscription again clears its statuses, so no retry is left behind
                f.Api.SaveSubscription(f.Api.GetSubscriptionByName("Gone"));
            }
        }

        [Fact]
        public void TheListenerMovesToTheAddressTheSettingsName()
        {
            // Moves the listener to another free port and waits until it accepts connections
            // there; after that the old port must refuse connections.
            int oldPort = f.Api.GetGlobalSettings().ListenerPort, port = ServiceFixture.FreePort();
            f.ChangeSettings(s => s.ListenerPort = port);
            ServiceFixture.WaitFor(() => Listening(port) ? "moved" : null);
            Assert.False(Listening(oldPort));
        }

        /// <summary>
        /// A port counts as listening if a TCP connect to loopback succeeds; a refused connection
        /// throws SocketException and counts as not listening.
        /// </summary>
        private static bool Listening(int port)
        {
            try
            {
                new TcpClient("127.0.0.1", port).Close();
                return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        [Fact]
        public void AStoppedSubscriptionStopsItsRetries()
        {
            f.Subscribe("Halt", "amt-halt.lab.test");
            try
            {
                f.WaitForStatus("Halt", StatusTypes.PendingRetry);
                // The Stop modifier must turn the retrying rows to Stopped, and afterwards the
                // rollup's modifier is back to None.
                Assert.True(f.Api.SetSubscriptionModifier("Halt", OperationModifiers.Stop));
                f.WaitForStatus("Halt", StatusTypes.Stopped);
                Assert.True(f.Api.SubscriptionStopped("Halt"));
                Assert.Equal(OperationModifiers.None, f.Api.GetSubscriptionStatusRollup("Halt").Modifier);
            }
            finally
            {
                f.Api.SaveSubscription(f.Api.GetSubscriptionByName("Halt"));
            }
        }

        [Fact]
        public void ATaskWithItsRetryDaysUsedUpFailsWithoutReachingTheDevice()
        {
            // With zero retry days allowed, the subscribe goes straight to Failure, and the
            // device, although it is listed, must be left with no subscription.
            f.ChangeSettings(s => s.RetryDays = 0);
            try
            {
                f.Subscribe("Budget", "amt-pc5.lab.test");
                f.WaitForStatus("Budget", StatusTypes.Failure);
                Assert.Empty(ServiceFixture.DeviceSubscriptions("amt-pc5.lab.test"));
            }
            finally
            {
                // Sets RetryDays back to 3 for the tests that run after this one.
                f.ChangeSettings(s => s.RetryDays = 3);
            }
        }

        [Fact]
        public void ABlockListedMessageIsNotStored()
        {
            f.Subscribe("Blocked", "amt-pc4.lab.test");
            f.WaitForStatus("Blocked", StatusTypes.Success);
            Assert.True(f.Api.AddToBlockList("iAMT0050", "Noisy"));
            Thread.Sleep(1000); // the service reloads its block list when the message reaches it
            // Only the second, unblocked message is waited for; once it is stored, the blocked
            // message pushed just before it must not have been stored.
            DeviceEvents.Push("amt-pc4.lab.test", "iAMT0050", "blocked", 1, DateTime.UtcNow);
            DeviceEvents.Push("amt-pc4.lab.test", "iAMT0051", "kept", 1, DateTime.UtcNow);

            ServiceFixture.WaitFor(() => f.Api.GetEvents("iAMT0051"));
            Assert.Null(f.Api.GetEvents("iAMT0050"));
        }

        [Fact]
        public void UnsubscribeAllRemovesEverySubscriptionAndThenEnds()
        {
            f.Subscribe("All", "amt-pc3.lab.test");
            f.WaitForStatus("All", StatusTypes.Success);
            Assert.Single(ServiceFixture.DeviceSubscriptions("amt-pc3.lab.test"));

            // UnsubscribeAll sets a flag in the global settings, and the wait ends when that flag
            // reads false again, which is taken as the service having finished.
            Assert.True(f.Api.UnsubscribeAll());
            ServiceFixture.WaitFor(() => f.Api.GetGlobalSettings().UnsubscribeAll ? null : "ended");
            Assert.Empty(ServiceFixture.DeviceSubscriptions("amt-pc3.lab.test"));
            // The status rows stay in place but are all switched to the Unsubscribe operation.
            Assert.All(f.Api.GetAllStatusesBySubscription("All"), s => Assert.Equal(OperationTypes.Unsubscribe, s.Operation));
        }
    }
}
