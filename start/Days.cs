using System.Collections.Generic;

/// <summary>
/// The story flow of the game scene, as plain data: three days and the ending. Each day opens with a commentary the
/// player clicks through, gives an objective, holds for a timed delay and ends with the logout and its summary. An
/// objective waits for one data-chunk upload. On the last day, a player still logged in when its delay has passed
/// gets the ending (the end animation and the credits) instead of the teaser.
/// A day's content (the content files' Flow methods) gets the day's summary as its end: each branch that runs on its
/// own (delays, deliveries, messages the player only clicks away, chats and calls) connects its last state to it. The
/// summary waits for every connection into it, so the logout comes once the day's delay and all those branches have
/// run; a branch that follows the player's upload holds the logout until the upload and the branch are done. A branch
/// that waits on the player's own choice (a chunk, a drop) does not connect: what is left of it at the logout is
/// dropped with the rest of the day.
/// </summary>
public static class Days
{
    public const string Supervisor = "CHAR_SUPERVISOR", Ending = "Ending";
    public const float DelaySeconds = 5f, LastDayDelaySeconds = 30f, MontageSeconds = 50f;

    public static void Persons(Cosmos cosmos) =>
        cosmos.Add(new Person("Anna Berg", Supervisor, "Anna Berg", "Anna", "", "Anna", "", "Anna", "", true));

    public static void Configure(FlowFSMController controller)
    {
        var b = new FlowBuilder(1000);
        var flows = new List<FlowOptions>();
        for (int day = 1; day <= 3; day++)
        {
            var talk = b.Add<NewCommentaryState>("Commentary day " + day);
            var lines = new[] { "Good morning. This is day " + day + ".", "Click through, then wait for the end of the day." };
            FlowState last = talk;
            for (int i = 0; i < lines.Length; i++)
            {
                var line = b.Add<NewCommentaryLineState>("Line " + day + "." + (i + 1), l => { l.Commentary = talk; l.SpeakerId = Supervisor; l.Text = lines[i]; });
                FlowBuilder.Connect(last, line, direction: last == talk ? FlowStateConnection.DirectionType.Submerge : FlowStateConnection.DirectionType.Sibling);
                last = line;
            }
            var objective = b.Add<NewObjectiveState>("Objective day " + day, o => o.ObjectiveText.SetText(GameScene.Language, "Upload one data chunk on day " + day));
            var upload = b.Add<WaitState>("Upload day " + day, w => { w.NumberOfActions = 1; w.ShowCounterInUI = w.CountDataChunksOnly = true; });
            var solved = b.Add<ObjectiveSolvedState>("Solved day " + day, s => s.ObjectiveState = objective);
            var delay = b.Add<DelayState>("Delay day " + day, d => d.Seconds = DelaySeconds);
            var summary = b.Add<NewDebriefingElementState>("Summary day " + day, e => { e.GlobalHeadlineText = "Day " + day; e.Text = "Your work of day " + day + " is done."; });
            var end = b.Add<LevelCompleteState>("Level complete day " + day);
            FlowBuilder.Chain(talk, objective, upload, solved);
            FlowBuilder.Chain(talk, delay, summary, end);
            if (day == 1) Documents.Flow(b, talk, summary);
            if (day == 1) AppsContent.Flow(b, talk, solved, summary);
            MediaContent.Flow(b, talk, day, summary);
            if (day == 3)
            {
                var late = b.Add<DelayState>("Day 3 runs out", d => d.Seconds = LastDayDelaySeconds);
                var stillIn = b.Add<IfElseState>("Still logged in", s => { s.UnsolvedEntities.Add(end); s.CountUnsolved = 1; });
                FlowBuilder.Chain(delay, late, stillIn, b.Add<StartEndingFlowState>("Start ending", s => s.EndingFlowId = Ending));
            }
            flows.Add(new FlowOptions { _name = "Day " + day, _flowIndex = day - 1, _flowStateCollectionObject = b.Collection("Day " + day, day - 1) });
        }
        FlowBuilder.Chain(b.Add<DelayState>("Montage", d => d.Seconds = MontageSeconds), b.Add<LaunchCreditAnimationState>("Credits"));
        var levelNames = new StringStringDictionary { { "Day 1", "Episode 1: Monday" }, { "Day 2", "Episode 2: Tuesday" }, { "Day 3", "Episode 3: Wednesday" } };
        FlowBuilder.Set(controller, "_flowConfiguration", flows);
        FlowBuilder.Set(controller, "_endingFlows", new List<FlowOptions> { new FlowOptions { _name = Ending, _flowStateCollectionObject = b.Collection(Ending, 3) } });
        FlowBuilder.Set(controller, "_flowLevelNames", levelNames);
    }
}
