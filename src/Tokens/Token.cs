using System;
using System.Collections;
using System.Collections.Generic;
using AutoMotion;
using BRIREVAN.Boards;
using BRIREVAN.Events;
using UnityEngine;
using EventHandler = BRIREVAN.Events.EventHandler;

namespace BRIREVAN.Tokens
{
    /// <summary>
    /// A piece on a board tile. Its data (kind, flavor, number, owner) is what a TokenSerializer
    /// copies; subclasses choose the look through the protected setters.
    /// </summary>
    public class Token : EventHandler
    {
        #region Fields

        /// <summary>
        /// The token's picture; its colour is the token's Color.
        /// </summary>
        public SpriteRenderer sprite;

        /// <summary>
        /// Optional shadow drawn under the sprite.
        /// </summary>
        public SpriteRenderer spriteShadow;

        /// <summary>
        /// Scale at rest; pulses scale from and back to it.
        /// </summary>
        public Vector3 designScale = Vector3.one;

        protected int number;
        protected TokenKind kind;
        protected string owner;
        protected Color color = Color.white;
        protected Vector3 location;

        /// <summary>
        /// True between Raise and Lower.
        /// </summary>
        bool raised;

        /// <summary>
        /// True from Pickup until the pointer is released; dragged, the token follows it.
        /// </summary>
        bool picked, dragged;

        #endregion

        #region Properties

        public int Number
        {
            get { return number; }
            set { SetNumber(value); }
        }

        public TokenKind Kind
        {
            get { return kind; }
            set { SetKind(value); }
        }

        public TokenFlavor Flavor { get; set; }

        /// <summary>
        /// Id of the player who claimed the token; null when unclaimed. Setting it raises
        /// TokenSetOwnerEvent.
        /// </summary>
        public string Owner
        {
            get { return owner; }
            set { SetOwner(value); }
        }

        public Color Color
        {
            get { return GetColor(); }
            set { SetColor(value); }
        }

        /// <summary>
        /// Home position, local to the board; animations return the token here.
        /// </summary>
        public Vector3 Location
        {
            get { return location; }
            set { SetLocation(value); }
        }

        public TokenState State { get; set; }

        /// <summary>
        /// A new copy of the token's data; setting it takes kind, flavor, number and owner.
        /// </summary>
        public TokenSerializer Serializer
        {
            get { return new TokenSerializer(this); }
            set
            {
                Kind = value.Kind;
                Flavor = value.Flavor;
                Number = value.Number;
                Owner = value.Owner;
            }
        }

        #endregion

        #region Setters

        protected virtual void SetNumber(int value)
        {
            number = value;
        }

        protected virtual void SetKind(TokenKind value)
        {
            kind = value;
        }

        protected virtual void SetOwner(string value)
        {
            owner = value;
            Events.Raise(new TokenSetOwnerEvent() { Token = this });
        }

        protected virtual Color GetColor()
        {
            return sprite != null ? sprite.color : color;
        }

        protected virtual void SetColor(Color value)
        {
            color = value;
            if (sprite != null)
            {
                sprite.color = value;
            }
        }

        protected virtual void SetLocation(Vector3 value)
        {
            location = value;
            transform.localPosition = value;
        }

        #endregion

        #region Methods

        public override void SubscribeEvents()
        {
        }

        public override void UnsubscribeEvents()
        {
        }

        /// <summary>
        /// Draws the token above its neighbours, e.g. while it slides over one.
        /// </summary>
        public virtual void Raise()
        {
            if (!raised && sprite != null)
            {
                sprite.sortingOrder += 1;
                raised = true;
            }
        }

        /// <summary>
        /// Undoes Raise.
        /// </summary>
        public virtual void Lower()
        {
            if (raised && sprite != null)
            {
                sprite.sortingOrder -= 1;
                raised = false;
            }
        }

        /// <summary>
        /// Lifts the token under the pointer: it is Moving and drawn above the others, and with
        /// drag it follows the pointer while it is held.
        /// </summary>
        public virtual void Pickup(Vector3 pointerLocation, bool drag)
        {
            State = TokenState.Moving;
            Raise();
            picked = true;
            dragged = drag;
        }

        /// <summary>
        /// A picked token follows the held pointer; released, it goes back home, is Ready and
        /// lowered, and TokenTouchUpEvent and its board's BoardReleaseEvent are raised.
        /// </summary>
        protected virtual void Update()
        {
            if (!picked)
            {
                return;
            }
            if (Input.GetMouseButton(0))
            {
                if (dragged && Camera.main != null)
                {
                    Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    transform.position = new Vector3(point.x, point.y, transform.position.z);
                }
                return;
            }
            picked = false;
            transform.localPosition = Location;
            State = TokenState.Ready;
            Lower();
            Events.Raise(new TokenTouchUpEvent());
            Events.Raise(new BoardReleaseEvent() { Board = GetComponentInParent<IBoard>(), Token = this });
        }

        /// <summary>
        /// Breathes (a small scale up and back after a delay), then flares the same way with the
        /// flare values.
        /// </summary>
        public Coroutine FlarePulse(float breatheDuration, float breatheDelay, float breatheScaleAmount,
            float flareDuration, float flareDelay, float flareScaleAmount, EaseType flareEaseType)
        {
            return StartCoroutine(DoFlarePulse(this, breatheDuration, breatheDelay, breatheScaleAmount,
                flareDuration, flareDelay, flareScaleAmount, flareEaseType, null));
        }

        /// <summary>
        /// As FlarePulse on the given token, calling onScoreSource with it at the flare peak; the
        /// list holds the tokens pulsed in this series.
        /// </summary>
        public Coroutine FlarePulseNext(Token token, float breatheDuration, float breatheDelay, float breatheScaleAmount,
            float flareDuration, float flareDelay, float flareScaleAmount, EaseType flareEaseType,
            List<Token> tokens, Func<Token, object> onScoreSource)
        {
            return StartCoroutine(DoFlarePulse(token, breatheDuration, breatheDelay, breatheScaleAmount,
                flareDuration, flareDelay, flareScaleAmount, flareEaseType, onScoreSource));
        }

        IEnumerator DoFlarePulse(Token token, float breatheDuration, float breatheDelay, float breatheScaleAmount,
            float flareDuration, float flareDelay, float flareScaleAmount, EaseType flareEaseType, Func<Token, object> onPeak)
        {
            Transform target = token.transform;
            Vector3 rest = token.designScale;
            yield return new WaitForSeconds(breatheDelay);
            yield return StartCoroutine(Auto.ScaleTo(target, rest * (1 + breatheScaleAmount), breatheDuration, flareEaseType));
            yield return StartCoroutine(Auto.ScaleTo(target, rest, breatheDuration, flareEaseType));
            yield return new WaitForSeconds(flareDelay);
            yield return StartCoroutine(Auto.ScaleTo(target, rest * (1 + flareScaleAmount), flareDuration, flareEaseType));
            if (onPeak != null)
            {
                onPeak(token);
            }
            yield return StartCoroutine(Auto.ScaleTo(target, rest, flareDuration, flareEaseType));
        }

        #endregion
    }
}
