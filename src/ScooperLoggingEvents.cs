/// <summary>
/// The action ids of the choice events that the analytics logger platform records.
/// </summary>
public enum ScooperLoggingEvents {
	event__ChoiceHoverStart,
	event__ChoiceHoverEnd,
	event__ChoiceHoverSelect,
	event__ChoiceConfirm
}
