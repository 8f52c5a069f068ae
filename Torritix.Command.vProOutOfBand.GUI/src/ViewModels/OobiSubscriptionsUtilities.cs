/*
 * Decides whether Indications subscriptions count as active by querying the back end through
 * MainViewModel.IndicationsApi. IsAnySubscriptionActive fetches every subscription and asks
 * IsSubscriptionActive about each one, stopping at the first that qualifies. IsSubscriptionActive
 * reads one subscription's status rollup and classifies it by operation, modifier and status list.
 */
using Torritix.CommonFramework.Logging;
using Torritix.Command.vProOutOfBand.Indications.API;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    public class OobiSubscriptionsUtilities
    {
        /// <summary>
        /// Determine if there are any active subscriptions.
        /// </summary>
        /// <returns></returns>
        public static bool IsAnySubscriptionActive()
        {
            bool IsActive = false;
            try
            {
                // Errors from this fetch or from any per-subscription status lookup are reported
                // in the catch, and the method then returns false.
                List<SubscriptionObject> subscriptionObjectList = MainViewModel.IndicationsApi.GetAllSubscriptions();
                if (subscriptionObjectList != null && subscriptionObjectList.Count > 0)
                {
                    foreach (SubscriptionObject subscriptionObject in subscriptionObjectList)
                    {
                        if (IsSubscriptionActive(subscriptionObject) == true)
                        {
                            IsActive = true;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MainViewModel.ApplicationError(ex, "GUI-OCSVM10", ApplicationErrorType.Error, true);
                
            }
            return IsActive;
        }

        /// <summary>
        /// Determine if a subscription is active.
        /// </summary>
        /// <param name="subscription"></param>
        /// <returns></returns>
        public static bool IsSubscriptionActive(SubscriptionObject subscription)
        {
            bool isActive = false;
            if (subscription == null)
            {
                return isActive;
            }

            StatusRollupObject status = MainViewModel.IndicationsApi.GetSubscriptionStatusRollup(subscription.Name);
            if (status == null)
            {
                return isActive;
            }
            
            // A Completed operation counts as active. An Active operation counts as inactive only
            // when every entry in StatusList is Complete, so [Complete, Complete] gives false. An
            // empty list has a distinct count of 0 and so counts as active. Any other operation
            // type yields false.
            if (status.Operation == OperationTypes.Completed)
            {
                isActive = true;
            }
            else if (status.Operation == OperationTypes.Active)
            {
                // Retrying counts as active whatever the status list holds.
                if (status.Modifier == OperationModifiers.Retrying)
                {
                    isActive = true;
                }
                else if (status.StatusList.Distinct().Count().Equals(1) && status.StatusList.Contains(StatusTypes.Complete))
                {
                    // do nothing; Inactive
                }
                else
                {
                    isActive = true;
                }
            }

            return isActive;
        }
    }

}
