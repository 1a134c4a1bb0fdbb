/*
 * Runs a seven-slot swap puzzle driven by the mouse: arr holds three figures of kind 1 on the
 * left, one empty slot and three of kind 2 on the right, and the player must swap the two groups
 * before a 60-second countdown runs out. Update turns a click into a move by hit-testing the slot
 * rectangles in arreglo, and it also advances the timer and a sprite that slides across the
 * screen. Draw paints the state Update left behind. It also handles the start click and decides
 * time-out and victory, clearing jugando so that Update stops accepting moves from the next frame.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
namespace WindowsGame6
{
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        Texture2D fondo, Hongo, pis, mario, luigi, marioj, luigij, reset, playagain, start, instrucciones;
        MouseState mouse;
        /// <summary>
        /// Seconds of play since the start click or the last Initialize; Draw shows 61 minus this
        /// value, truncated.
        /// </summary>
        double tiempo;
        /// <summary>
        /// 0 while the countdown is shown; Draw sets it to 1 on time-out or win, which hides the
        /// countdown text until Initialize resets it.
        /// </summary>
        int gameover;
        SpriteFont fuente ;
        Texture2D koopa;
        /// <summary>
        /// Tint for every kind-1 figure; Update turns it red on a kind-1 move and back to white
        /// when the button is released, and color2 does the same in blue for kind 2.
        /// </summary>
        Color color = Color.White;
        Color color2 = Color.White;
        Rectangle rstart = new Rectangle(250, 400, 250, 50);
        /// <summary>
        /// Slot contents: 0 is empty, and 1 and 2 are the two figure kinds; a kind-1 figure only
        /// moves right and a kind-2 figure only moves left.
        /// </summary>
        int[] arr = new int[7];
        /// <summary>
        /// Hit area and draw area of each slot, with the same index as arr.
        /// </summary>
        Rectangle[] arreglo = new Rectangle[7];
        Rectangle rreset = new Rectangle(10, 140, 150, 100);
        Rectangle rplay = new Rectangle(350, 50, 200, 150);
        /// <summary>
        /// x and y place the sliding sprite; xm and ym are the size of each slot rectangle.
        /// </summary>
        int x = 0, y = 100, xm = 80, ym = 80;
        /// <summary>
        /// True until the start button is clicked; while true, Draw shows the instructions screen
        /// and Update ignores slot clicks and counts no time.
        /// </summary>
        bool inicia = true;
        /// <summary>
        /// While false, Update skips moves, the timer, sprite movement and the reset button; only
        /// the play-again button still works.
        /// </summary>
        bool jugando = true;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
        }
        protected override void Initialize()
        {
            IsMouseVisible = true;
            //inicializar array
            arr[0] = 1;
            arr[1] = 1;
            arr[2] = 1;
            // A single empty slot in the middle; the reset button in Update restores this same
            // layout.
            arr[3] = 0;
            arr[4] = 2;
            arr[5] = 2;
            arr[6] = 2;


            //inicializar rectangulos
            for (int i = 0; i < 7; i++)
            {
                // Slots are 120 pixels apart but only 80 wide, leaving 40-pixel gaps where a click
                // hits nothing; with a 480-pixel-high viewport the top is 480 / 8 * 5 + 12 = 312,
                // using integer division.
                arreglo[i] = new Rectangle(i * 120, graphics.GraphicsDevice.Viewport.Height / 8 * 5+12, xm, ym);
            }

            tiempo = 0;
            gameover = 0; //estado normal
            base.Initialize();
           
        }

        protected override void LoadContent()
        {
            // Play-again calls Initialize again, and its base call runs LoadContent again, so the
            // previous SpriteBatch is disposed before a new one is made.
            if (spriteBatch != null) spriteBatch.Dispose();
            spriteBatch = new SpriteBatch(GraphicsDevice);
            fondo = Content.Load<Texture2D>("fondo");

            Hongo = Content.Load<Texture2D>("GoombaN");
            pis = Content.Load<Texture2D>("GoombaP");
            mario = Content.Load<Texture2D>("mario");
            luigi = Content.Load<Texture2D>("luigi");
            marioj = Content.Load<Texture2D>("marioj");
            luigij = Content.Load<Texture2D>("luigij");
            reset = Content.Load<Texture2D>("reset");
            playagain = Content.Load<Texture2D>("playagain");
            fuente = Content.Load<SpriteFont>("Verdana");
            koopa = Content.Load<Texture2D>("koopa");
            start = Content.Load<Texture2D>("start");
            instrucciones = Content.Load<Texture2D>("instrucciones");
             
        }
        protected override void UnloadContent()
        {
        }
        /// <summary>
        /// Returns the index of the first slot rectangle that contains the mouse point, tested as a
        /// 1x1 rectangle, or -1 when the point falls in a gap or outside every slot.
        /// </summary>
        int clicEn(int xmouse, int ymouse)
        {
            Rectangle mouserec = new Rectangle(xmouse, ymouse, 1, 1);

            for (int i = 0; i < 7; i++)
            {
                if (mouserec.Intersects(arreglo[i]))
                {
                    return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// Returns 1 if the point is on the reset button and 0 otherwise; clicagain and clicstart
        /// do the same for their buttons.
        /// </summary>
        int clicreset(int xmouse, int ymouse)
        {
            Rectangle mouserec = new Rectangle(xmouse, ymouse, 1, 1);
            if (mouserec.Intersects(rreset))
            {
                return 1;
            }
            else return 0;
        }
        int clicagain(int xmouse, int ymouse)
        {
            Rectangle mouserec = new Rectangle(xmouse, ymouse, 1, 1);
            if (mouserec.Intersects(rplay))
            {
                return 1;
            }
            else return 0;
        }

        int clicstart(int xmouse, int ymouse)
        {
            Rectangle mouserec = new Rectangle(xmouse, ymouse, 1, 1);
            if (mouserec.Intersects(rstart))
            {
                
                    return 1;
            }
            else return 0;
        }

        protected override void Update(GameTime gameTime)
        {
            GamePadState gamePadState = GamePad.GetState(PlayerIndex.One);
            if (gamePadState.Buttons.Back == ButtonState.Pressed) Exit();

            //posicion mouse
            mouse = Mouse.GetState();

            if (mouse.LeftButton == ButtonState.Pressed)
            {
                // Checked before the jugando test, so play-again works after time-out or victory;
                // Initialize restores arr, tiempo and gameover but leaves inicia false, so the
                // instructions screen does not return.
                int againOn = clicagain(mouse.X, mouse.Y);
                if (againOn == 1)
                {
                    Initialize();
                    jugando = true;
                }

            }
            if (jugando == true)
            {

                // Each frame adds 2 per loop pass and wraps at the viewport width; with an
                // 800-pixel width and x at 0, the 799 passes add 1598 and wrap once at 800,
                // leaving x at 798, so the sprite ends the frame 2 pixels left of where it began.
                for (int i = 1; i < graphics.GraphicsDevice.Viewport.Width; i++)
                {
                    x += 2;
                    if (x == graphics.GraphicsDevice.Viewport.Width)
                        x = 0;
                }


                #region turnos
                // Step and jump checks stop at the ends of the array, so a press on a figure that
                // can't move is simply ignored and the timer keeps running.
                try
                {
                    if (mouse.LeftButton == ButtonState.Pressed && inicia == false)
                    {

                        // Example from the start layout 1,1,1,0,2,2,2: clicking slot 2 steps it
                        // into slot 3, giving 1,1,0,1,2,2,2; clicking slot 4 then finds slot 3
                        // full and jumps into slot 2, giving 1,1,2,1,0,2,2.
                        int onclic = clicEn(mouse.X, mouse.Y);

                        // Holding the button repeats this test every frame, but after the move the
                        // slot under the pointer is empty, so one press gives one move.
                        if (onclic >= 0 && arr[onclic] == 1)
                        {
                            // A step into the adjacent empty slot is tried first; the jump over
                            // the next slot is tried only when that slot is filled, whatever kind
                            // fills it.
                            if (onclic + 1 < 7 && arr[onclic + 1] == 0)
                            {
                                color = Color.Red;
                                arr[onclic] = 0;
                                arr[onclic + 1] = 1;
                            }
                            else if (onclic + 2 < 7 && arr[onclic + 2] == 0)
                            {
                                color = Color.Red;
                                arr[onclic] = 0;
                                arr[onclic + 2] = 1;

                            }
                        }
                        else
                        {
                            // Also reached for a miss (-1), which the onclic >= 0 test rejects
                            // before arr is indexed.
                            if (onclic >= 0 && arr[onclic] == 2)
                            {
                                if (onclic - 1 >= 0 && arr[onclic - 1] == 0)
                                {
                                    color2 = Color.Blue;
                                    arr[onclic] = 0;
                                    arr[onclic - 1] = 2;
                                }

                                else if (onclic - 2 >= 0 && arr[onclic - 2] == 0)
                                {
                                    color2 = Color.Blue;
                                    arr[onclic] = 0;
                                    arr[onclic - 2] = 2;
                                }
                            }
                        }
                    }

                    else if (mouse.LeftButton == ButtonState.Released)
                    {

                        color = Color.White;
                        color2 = Color.White;
                    }

                    if (inicia == false)
                    {

                        // The else branch resets tiempo only if Update sees it at 60 or more while
                        // play continues; normally Draw has already cleared jugando by then.
                        if (tiempo < 60)
                            tiempo += gameTime.ElapsedGameTime.TotalSeconds;
                        else tiempo = 0;
                    }
                    base.Update(gameTime);
                }
                catch (Exception)
                {
                }
                #endregion
                if (mouse.LeftButton == ButtonState.Pressed)
                {
                    // Reset restores only the layout; the timer keeps running, and the button is
                    // ignored once jugando is false.
                    int resetOn = clicreset(mouse.X, mouse.Y);
                    if (resetOn == 1)
                    {
                        arr[0] = 1;
                        arr[1] = 1;
                        arr[2] = 1;
                        arr[3] = 0;
                        arr[4] = 2;
                        arr[5] = 2;
                        arr[6] = 2;
                    }
                }
            }
        }
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.CornflowerBlue);

            spriteBatch.Begin();

            double vartiempo;

            // The start button is tested in Draw, not Update, so it works even while jugando is
            // false.
            if (mouse.LeftButton == ButtonState.Pressed)
            {
                int startOn = clicstart(mouse.X, mouse.Y);
                if (startOn == 1)
                {
                    inicia = false;
                }

            }
            if (inicia == true)
            {
               
                // The instructions fill the viewport; the start button is drawn with color, which
                // stays white here because kind-1 moves are ignored until the start click.
                spriteBatch.Draw(instrucciones, new Rectangle(0, 0,graphics.GraphicsDevice.Viewport.Width, graphics.GraphicsDevice.Viewport.Height), Color.White);
                spriteBatch.Draw(start, rstart, color);
                // vartiempo is not displayed on this branch; assigning it only keeps the variable
                // defined.
                vartiempo = 61;
                
                
            }
            else if (inicia == false)
            {
                // Example: tiempo 12.4 gives 61 - 12.4 = 48.6, shown as 48; once tiempo passes 60,
                // the value truncates to 0 and the time-out branch below fires.
                vartiempo = Math.Truncate(61 - tiempo);
            spriteBatch.Draw(fondo, new Rectangle(0, 0, graphics.GraphicsDevice.Viewport.Width, graphics.GraphicsDevice.Viewport.Height), Color.White);
            // Seven 80x80 tiles along the bottom, each offset by a seventh of the viewport width
            // plus a small fixed margin; with a 480-pixel height their top is 480 / 8 * 6 + 4 =
            // 364.
            spriteBatch.Draw(Hongo, new Rectangle(5, graphics.GraphicsDevice.Viewport.Height / 8 * 6 + 4, 80, 80), Color.White);
            spriteBatch.Draw(Hongo, new Rectangle(graphics.GraphicsDevice.Viewport.Width / 7 + 10, graphics.GraphicsDevice.Viewport.Height / 8 * 6 + 4, 80, 80), Color.White);
            spriteBatch.Draw(Hongo, new Rectangle(graphics.GraphicsDevice.Viewport.Width / 7 * 2 + 15, graphics.GraphicsDevice.Viewport.Height / 8 * 6 + 4, 80, 80), Color.White);
            spriteBatch.Draw(Hongo, new Rectangle(graphics.GraphicsDevice.Viewport.Width / 7 * 3 + 20, graphics.GraphicsDevice.Viewport.Height / 8 * 6 + 4, 80, 80), Color.White);
            spriteBatch.Draw(Hongo, new Rectangle(graphics.GraphicsDevice.Viewport.Width / 7 * 4 + 25, graphics.GraphicsDevice.Viewport.Height / 8 * 6 + 4, 80, 80), Color.White);
            spriteBatch.Draw(Hongo, new Rectangle(graphics.GraphicsDevice.Viewport.Width / 7 * 5 + 30, graphics.GraphicsDevice.Viewport.Height / 8 * 6 + 4, 80, 80), Color.White);
            spriteBatch.Draw(Hongo, new Rectangle(graphics.GraphicsDevice.Viewport.Width / 7 * 6 + 30, graphics.GraphicsDevice.Viewport.Height / 8 * 6 + 4, 80, 80), Color.White);

            spriteBatch.Draw(reset, rreset, Color.White);
            spriteBatch.Draw(playagain, rplay, Color.White);
            spriteBatch.Draw(koopa, new Rectangle(x, y, 80, 80), Color.White);

                // Figures are drawn in the same rectangles the clicks are tested against, so the
                // art and the hit areas always line up; empty slots draw nothing.
                for (int i = 0; i < 7; i++)
                {
                    if (arr[i] == 1)
                    {
                        spriteBatch.Draw(mario, arreglo[i], color);
                    }
                    if (arr[i] == 2)
                    {
                        spriteBatch.Draw(luigi, arreglo[i], color2);
                    }

                }
                Vector2 postiempo = new Vector2(graphics.GraphicsDevice.Viewport.Width - 125, 0);
                // The countdown disappears once gameover is 1, leaving only the end message.
                if (gameover == 0)
                    spriteBatch.DrawString(fuente, "" + vartiempo, postiempo, Color.White);

                // Time-out check lives in Draw; it stops play by clearing jugando, which Update
                // reads next frame.
                if (vartiempo == 0)
                {
                    spriteBatch.DrawString(fuente, "Game Over", new Vector2(350, 300), Color.White);
                    gameover = 1;
                    jugando = false;
                }
                // Victory means both groups are fully swapped; slot 3 is not checked because, with
                // three figures of each kind, it must then be empty.
                if (arr[0] == 2 && arr[1] == 2 && arr[2] == 2 && arr[4] == 1 && arr[5] == 1 && arr[6] == 1)
                {
                    spriteBatch.DrawString(fuente, "You Won!!!", new Vector2(350, 300), Color.White);
                    GraphicsDevice.Clear(Color.Black);
                    jugando = false;
                    gameover = 1;
                }
            }
            spriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
