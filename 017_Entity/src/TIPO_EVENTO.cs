/*
 * Order event types, each member's Description holding the upper-case event code text it stands
 * for. Values are explicit and mostly follow declaration order, from None = 0 to
 * ConsumerPreparationTimeRequested = 67. Two break the run: AssignedWithGroup = 69, declared among
 * the group events, and ReadyForInvoice = 68, declared last, so sorting by value and by
 * declaration differ. None is 0 and the default, so a field never assigned reads as None.
 */
using System.ComponentModel;

namespace Entity
{
    public enum TIPO_EVENTO
    {
        [Description("NONE")]
        None = 0,
        [Description("PLACED")]
        Placed = 1,
        /// <summary>
        /// A code must be matched against the Description, not the member name. Enum.Parse on
        /// INTEGRATED finds no member, since this one is named Intregated, and READY_TO_DELIVER
        /// fails even ignoring case because the name has no underscores.
        /// </summary>
        [Description("INTEGRATED")]
        Intregated = 2,
        [Description("CONFIRMED")]
        Confirmed = 3,
        [Description("CANCELLATION_REQUESTED")]
        CancellationRequested = 4,
        [Description("CANCELLATION_REQUEST_FAILED")]
        CancellationRequestFailed = 5,
        [Description("CANCELLED")]
        Cancelled = 6,
        [Description("GOING_TO_ORIGIN")]
        GoingToOrigin = 7,
        [Description("ARRIVED_AT_ORIGIN")]
        ArrivedAtOrigin = 8,
        [Description("READY_TO_DELIVER")]
        ReadyToDeliver = 9,
        [Description("COLLECTED")]
        Collected = 10,
        [Description("DISPATCHED")]
        Dispatched = 11,
        [Description("DELIVERED")]
        Delivered = 12,
        [Description("CONCLUDED")]
        Concluded = 13,
        [Description("PICKUP_AREA_ASSIGNED")]
        PickupAreaAssigned = 14,
        [Description("DELAY_NOTIFICATION")]
        DelayNotification = 15,
        [Description("CHANGE_PREPARATION_TIME")]
        ChangePreparationTime = 16,
        [Description("REQUEST_DRIVER_AVAILABILITY")]
        RequestDriverAvaibility = 17,
        /// <summary>
        /// Request_Driver matches REQUEST_DRIVER under a case-insensitive Enum.Parse, as do
        /// single-word names such as Placed or Cancelled. Multi-word ones such as
        /// RequestDriverSuccess do not.
        /// </summary>
        [Description("REQUEST_DRIVER")]
        Request_Driver = 18,
        [Description("REQUEST_DRIVER_SUCCESS")]
        RequestDriverSuccess = 19,
        [Description("REQUEST_DRIVER_FAILED")]
        RequestDriverFailed = 20,
        [Description("ASSIGN_DRIVER")]
        AssignDriver = 21,
        [Description("CONSUMER_CANCELLATION_REQUESTED")]
        ConsumerCancellationRequested = 22,
        [Description("CONSUMER_CANCELLATION_ACCEPTED")]
        ConsumerCancellationAccepted = 23,
        [Description("CONSUMER_CANCELLATION_DENIED")]
        ConsumerCancellationDenied = 24,
        [Description("ADDED_TO_GROUP")]
        AddedToGroup = 25,
        [Description("EXECUTED_WITH_GROUP")]
        ExecutedWithGroup = 26,
        [Description("CANCELLED_WITH_GROUP")]
        CancelledWithGroup = 27,
        [Description("COLLECTED_IN_GROUP")]
        CollectedInGroup = 28,
        /// <summary>
        /// AssignedWithGroup takes 69 rather than the next number, 29, which UpdateRequested below
        /// holds. Giving it 29 would make the two the same value.
        /// </summary>
        [Description("ASSIGNED_WITH_GROUP")]
        AssignedWithGroup = 69,
        /// <summary>
        /// The Descriptions of 29 to 31 end in a space and (ORDER), so a plain comparison with the
        /// code UPDATED does not find Updated.
        /// </summary>
        [Description("UPDATE_REQUESTED (ORDER)")]
        UpdateRequested = 29,
        [Description("UPDATE_DENIED (ORDER)")]
        UpdateDenied = 30,
        [Description("UPDATED (ORDER)")]
        Updated = 31,
        [Description("BOX_ASSIGNED")]
        BoxAssigned = 32,
        [Description("READY_TO_PICKUP")]
        ReadyToPickup = 33,
        [Description("ARRIVED_AT_DESTINATION")]
        ArrivedAtDestination = 34,
        [Description("RETURN_TO_STORE")]
        ReturnToStore = 35,
        [Description("PATCH_REQUESTED")]
        PatchRequested = 36,
        [Description("PATCH_REQUEST_CANCELLED")]
        PatchRequestCancelled = 37,
        [Description("PATCH_COMMITED")]
        PatchCommited = 38,
        [Description("PATCH_COMMITED_FAILED")]
        PatchCommitedFailed = 39,
        [Description("RECOMMENDED_PREPARATION_START")]
        RecommendedPreparationStart = 40,
        [Description("PREPARATION_STARTED")]
        PreparationStarted = 41,
        [Description("DELIVERY_ADDRESS_CHANGE_REQUESTED")]
        DeliveryAddressChangeRequested = 42,
        [Description("DELIVERY_ADDRESS_CHANGE_USER_CONFIRMED")]
        DeliveryAddressChangeUserConfirmed = 43,
        [Description("DELIVERY_ADDRESS_CHANGE_ACCEPTED")]
        DeliveryAddressChangeAccepted = 44,
        [Description("DELIVERY_ADDRESS_CHANGE_DENIED")]
        DeliveryAddressChangeDenied = 45,
        [Description("DELIVERY_CANCELLATION_REQUEST_ACCEPTED")]
        DeliveryCancellationRequestAccepted = 46,
        [Description("DELIVERY_CANCELLATION_REQUEST_REJECTED")]
        DeliveryCancellationRequestRejected = 47,
        [Description("DELIVERY_DRIVER_DEALLOCATED")]
        DeliveryDriverDeallocated = 48,
        [Description("DELIVERY_DROP_CODE_REQUESTED")]
        DeliveryDropCodeRequested = 49,
        [Description("DELIVERY_DROP_CODE_VALIDATION_SUCCESS")]
        DeliveryDropCodeValidationSuccess = 50,
        [Description("DELIVERY_CANCELLATION_REQUESTED")]
        DeliveryCancellationRequested = 51,
        [Description("DELIVERY_GROUP_DISMISSED")]
        DeliveryGroupDismissed = 52,
        [Description("DELIVERY_GROUP_ASSOCIATED")]
        DeliveryGroupAssociated = 53,
        [Description("DELIVERY_GROUP_DISSOCIATED")]
        DeliveryGroupDissociated = 54,
        [Description("DELIVERY_PICKUP_CODE_REQUESTED")]
        DeliveryPickupCodeRequested = 55,
        [Description("DELIVERY_GROUP_ASSIGNED")]
        DeliveryGroupAssigned = 56,
        /// <summary>
        /// Codes from 42 to 65 all start with DELIVERY_ except these four, 57 to 60, for the
        /// handshake and separation events.
        /// </summary>
        [Description("HANDSHAKE_DISPUTE")]
        HandshakeDispute = 57,
        [Description("HANDSHAKE_SETTLEMENT")]
        HanshakeSettlement = 58,
        [Description("SEPARATION_STARTED")]
        SeparationStarted = 59,
        [Description("SEPARATION_ENDED")]
        SeparationEnded = 60,
        [Description("DELIVERY_RETURNING_TO_ORIGIN")]
        DeliveryReturningToOrigin = 61,
        [Description("DELIVERY_RETURNED_TO_ORIGIN")]
        DeliveryReturnedToOrigin = 62,
        [Description("DELIVERY_RETURN_CODE_REQUESTED")]
        DeliveryReturnCodeRequest = 63,
        [Description("DELIVERY_PICKUP_CODE_VALIDATION_SUCCESS")]
        DeliveryPickupCodeValidationSuccess = 64,
        [Description("DELIVERY_GROUP_UPDATED")]
        DeliveryGroupUpdated = 65,
        [Description("ORDER_PATCHED")]
        OrderPatched = 66,
        /// <summary>
        /// ConsumerPreparationTimeRequested, 67, ends the contiguous run from 0. Every number from
        /// 0 through 69 is in use, so the next free value is 70.
        /// </summary>
        [Description("CONSUMER_PREPARATION_TIME_REQUESTED")]
        ConsumerPreparationTimeRequested = 67,
        /// <summary>
        /// The highest value is 69, on AssignedWithGroup. A new event code goes after it so that
        /// existing numbers keep their meaning.
        /// </summary>
        [Description("READY_FOR_INVOICE")]
        ReadyForInvoice = 68
    }
}
