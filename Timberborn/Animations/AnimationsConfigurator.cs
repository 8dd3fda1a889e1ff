/*
 * Registers, in the game context, a singleton template module that attaches a UnityAnimator
 * adapter as a decorator to Animator components, so those objects gain an IAnimator.
 */
using Bindito.Core;
using Timberborn.TemplateSystem;
using UnityEngine;

namespace Timberborn.Animations
{
    [Context("Game")]
    internal class AnimationsConfigurator : Configurator
    {
        protected override void Configure()
        {
            MultiBind<TemplateModule>().ToProvider(ProvideTemplateModule).AsSingleton();
        }

        private static TemplateModule ProvideTemplateModule()
        {
            var builder = new TemplateModule.Builder();
            builder.AddRecursiveDecorator<Animator, UnityAnimator>();
            return builder.Build();
        }
    }
}
