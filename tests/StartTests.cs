using Xunit;

/// <summary>The start: the scene wakes without an error and the title state comes up through the transition.</summary>
public class StartTests : SceneTest
{
    [Fact]
    public void TitleStateComesUpThroughTheTransition()
    {
        Build();
        Master.m_GameManager.StartState(cGameManager.eState.TITLE_SCREEN, true);
        Assert.True(Master.m_UIManager.IsPageActive(cPage.ePage.TRANSITION_SCREEN));
        Frames(60);
        Assert.Equal(cGameManager.eState.TITLE_SCREEN, Master.m_GameManager.GetState());
        Assert.True(Master.m_UIManager.IsPageActive(cPage.ePage.TITLE_SCREEN));
        Assert.False(Master.m_UIManager.IsPageActive(cPage.ePage.TRANSITION_SCREEN));
        Assert.Empty(Errors);
    }

    /// <summary>A state asked for while the transition is still going out is reached all the same, after the intro plays again.</summary>
    [Fact]
    public void StateAskedDuringTheOutAnimationIsReached()
    {
        Build();
        Master.m_GameManager.StartState(cGameManager.eState.TITLE_SCREEN, true);
        Frames(20);
        Assert.Equal(cGameManager.eState.TITLE_SCREEN, Master.m_GameManager.GetState());
        Assert.True(Master.m_UIManager.IsPageActive(cPage.ePage.TRANSITION_SCREEN));
        Master.m_GameManager.StartState(cGameManager.eState.PLAYING, true);
        Frames(14);
        Assert.Equal(cGameManager.eState.TITLE_SCREEN, Master.m_GameManager.GetState());
        Assert.True(Master.m_TransitionScreen.m_AnimController.GetCurrentAnimatorStateInfo(0).IsName("LlamaTransition_In"));
        Frames(76);
        Assert.Equal(cGameManager.eState.PLAYING, Master.m_GameManager.GetState());
        Assert.False(Master.m_UIManager.IsPageActive(cPage.ePage.TRANSITION_SCREEN));
        Assert.Empty(Errors);
    }
}
